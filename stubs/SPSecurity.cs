// A plain stand-in for the SharePoint server, a host program that no registry serves: only the one
// member that the web part calls. Nothing is elevated here; the code given is simply run.
namespace Microsoft.SharePoint
{
    public static class SPSecurity
    {
        public delegate void CodeToRunElevated();

        public static void RunWithElevatedPrivileges(CodeToRunElevated secureCode)
        {
            secureCode();
        }
    }
}
