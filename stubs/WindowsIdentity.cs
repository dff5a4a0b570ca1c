// A plain stand-in for the Windows sign-in. Mono's WindowsIdentity has no SID (its User throws
// NotImplementedException), so the account's SID comes from the setting USER_SID. Compiled together
// with the web part, this type takes the framework type's place there.
namespace System.Security.Principal
{
    public class WindowsIdentity
    {
        public static WindowsIdentity GetCurrent()
        {
            return new WindowsIdentity();
        }

        public SecurityIdentifier User { get; } = new SecurityIdentifier(Environment.GetEnvironmentVariable("USER_SID"));

        // There is no Windows token here to impersonate.
        public WindowsImpersonationContext Impersonate()
        {
            return null;
        }
    }
}
