// A small working replacement of System.DirectoryServices.AccountManagement, which works on Windows
// only (Mono has none), with only the members that the web part calls. Its domain is a stand-in kept
// in a file: the directory file that the setting AD_DIRECTORY names (see stubs/domain.ldif).
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType { Domain }

    public enum ContextOptions { Negotiate }

    public enum IdentityType { Sid }

    public class PrincipalContext
    {
        internal readonly List<Dictionary<string, string>> Entries = new List<Dictionary<string, string>>();

        // Entries are separated by a blank line, each line "attribute: value"; a "dn:" line is kept
        // but never read, and "#" comments are passed over.
        public PrincipalContext(ContextType contextType)
        {
            Dictionary<string, string> entry = null;
            foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable("AD_DIRECTORY")))
            {
                int colon = line.IndexOf(':');
                if (line.Trim().Length == 0)
                    entry = null;
                else if (!line.StartsWith("#") && colon > 0)
                {
                    if (entry == null)
                        Entries.Add(entry = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
                    entry[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                }
            }
        }
    }

    public class UserPrincipal
    {
        Dictionary<string, string> _entry = new Dictionary<string, string>();

        public UserPrincipal(PrincipalContext context) { }

        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            foreach (Dictionary<string, string> entry in context.Entries)
            {
                string sid;
                if (entry.TryGetValue("objectSid", out sid) && sid == identityValue)
                    return new UserPrincipal(context) { _entry = entry };
            }
            return null;
        }

        public string DisplayName { get { return Text("displayName"); } }

        public string EmailAddress { get { return Text("mail"); } }

        public DateTime? LastLogon { get { return Time("lastLogon"); } }

        public DateTime? LastPasswordSet { get { return Time("pwdLastSet"); } }

        public DateTime? LastBadPasswordAttempt { get { return Time("badPasswordTime"); } }

        public DateTime? AccountExpirationDate { get { return Time("accountExpires"); } }

        string Text(string attribute)
        {
            string value;
            return _entry.TryGetValue(attribute, out value) ? value : null;
        }

        DateTime? Time(string attribute)
        {
            string value = Text(attribute);
            return value == null ? (DateTime?)null : DateTime.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
