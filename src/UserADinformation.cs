/*
 * A SharePoint web part that looks up a Windows account in the domain directory when it renders
 * and writes chosen account details to the page as HTML lines. Six shared boolean settings, edited
 * in the web part tool pane, each switch one output line on or off. Render does all its work
 * inside an elevated-privileges delegate. There it takes the current Windows identity,
 * impersonates it, finds the matching directory user by SID and writes the enabled fields. The
 * output order is fixed: display name, email, last logon, last password set, last bad password
 * attempt, expiration date.
 */
using System;
using System.Web.UI.WebControls.WebParts;
using System.Runtime.InteropServices;
using System.Web.UI;
using System.Security.Principal;
using System.DirectoryServices.AccountManagement;
using Microsoft.SharePoint;
using System.ComponentModel;

namespace UserADinformation
{
    /// <summary>
    /// Sets the type's GUID to this fixed value instead of one generated from the type.
    /// </summary>
    [Guid("76b1b4a9-9a2d-411b-a946-31545d32098f")]
    public class UserADinformation : WebPart
    {
        /// <summary>
        /// Backing fields for the six toggles. They all start as false, so a newly added part
        /// writes nothing until an editor turns at least one on.
        /// </summary>
        bool _dispname;
        bool _emailadr;
        bool _lastlogon;
        bool _lastpwset;
        bool _lastbadpw;
        bool _accexpir;

        /// <summary>
        /// Shared scope stores one value for every user of the page. WebBrowsable and Category
        /// place the checkbox under Configuration in the editor pane.
        /// </summary>
        [WebBrowsable(true), WebDescription("Show display name?"), 
        WebDisplayName("Show display name?"), Category("Configuration"), 
        Personalizable(PersonalizationScope.Shared)]
        public bool DispName {
            get { return _dispname; }
            set { _dispname = value; }
        }

        [WebBrowsable(true), WebDescription("Show email adress?"), 
        WebDisplayName("Show email adress?"), Category("Configuration"), 
        Personalizable(PersonalizationScope.Shared)]
        public bool EmailAdr
        {
            get { return _emailadr; }
            set { _emailadr = value; }
        }

        [WebBrowsable(true), WebDescription("Show last logon?"), 
        WebDisplayName("Show last logon?"), Category("Configuration"), 
        Personalizable(PersonalizationScope.Shared)]
        public bool LastLogon
        {
            get { return _lastlogon; }
            set { _lastlogon = value; }
        }

        [WebBrowsable(true), WebDescription("Show last pw set?"), 
        WebDisplayName("Show last pw set?"), Category("Configuration"), 
        Personalizable(PersonalizationScope.Shared)]
        public bool LastPwSet
        {
            get { return _lastpwset; }
            set { _lastpwset = value; }
        }

        [WebBrowsable(true), WebDescription("Show last bad pw set?"), 
        WebDisplayName("Show last bad pw set?"), Category("Configuration"), 
        Personalizable(PersonalizationScope.Shared)]
        public bool LastBadPw
        {
            get { return _lastbadpw; }
            set { _lastbadpw = value; }
        }

        [WebBrowsable(true), WebDescription("Show account expired?"), 
        WebDisplayName("Show account expired?"), Category("Configuration"), 
        Personalizable(PersonalizationScope.Shared)]
        public bool AcountExpir
        {
            get { return _accexpir; }
            set { _accexpir = value; }
        }

        public UserADinformation()
        {
            // These let users open the editor pane to change the toggles, and close the part.
            this.AllowEdit = true;
            this.AllowClose = true;
        }

        protected override void CreateChildControls()
        {
            // Always call the base class method.
            base.CreateChildControls();

            // The title is assigned each time child controls are built, so this text replaces any
            // title saved for the part.
            this.Title= "User AD information";
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // The identity lookup and every write below run inside this delegate, under elevated
            // privileges.
            SPSecurity.RunWithElevatedPrivileges(
           delegate () {

               WindowsImpersonationContext impersonationContext = null;
               
               // get identity to impersonate
               WindowsIdentity myWindowsID = WindowsIdentity.GetCurrent();
               impersonationContext = myWindowsID.Impersonate();

               // get user identity infos
               ContextOptions ctxOptions = ContextOptions.Negotiate;

               // A domain context with no domain name or container uses the default domain.
               PrincipalContext ctx = new PrincipalContext(ContextType.Domain);
               UserPrincipal usr = new UserPrincipal(ctx);
               // search user based on sid of logged us
               usr = UserPrincipal.FindByIdentity(ctx, IdentityType.Sid, myWindowsID.User.ToString());

               // write user details to output
               if (DispName)
               {
                 // Each enabled field writes one line ending in a br tag, with the value
                 // concatenated as is.
                 writer.WriteLine(@"Display Name: "+usr.DisplayName + @"<br>");
               }

               if (EmailAdr)
               {
                 writer.WriteLine(@"Email Address: " + usr.EmailAddress + @"<br>");
               }

               if (LastLogon)
               {
                    // The date properties are nullable, and concatenating a null one gives empty
                    // text, so an account with no recorded logon renders as "Last Logon: <br>".
                    writer.WriteLine(@"Last Logon: " + usr.LastLogon + @"<br>");               
               }

               
               if (LastPwSet)
               {
                   writer.WriteLine(@"Last Password Set: "+ usr.LastPasswordSet+ @"<br>");
               }
               
               
               if (LastBadPw)
               {                   
                 writer.WriteLine(@"Last Bad Password Attempt: "+ usr.LastBadPasswordAttempt+ @"<br>");               
               }

               
               if (AcountExpir)
               {
                   // An account with no expiration date set renders the label with nothing after
                   // it, in the same way.
                   writer.WriteLine(@"Account Expiration Date: " + usr.AccountExpirationDate + @"<br>");
               }
              
             }
             );
        }
    }
}
