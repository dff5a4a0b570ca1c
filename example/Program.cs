// Stands in for the SharePoint page that hosts the web part, and does that page's part only: it sets
// the editor's choices from the command line, runs the page's life cycle and shows the part's Title
// as its heading.
using System;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls.WebParts;

static class Program
{
    static void Main(string[] args)
    {
        var part = new UserADinformation.UserADinformation();
        if (args.Length == 0)
        {
            Console.WriteLine("Tool pane options:");
            foreach (PropertyInfo property in part.GetType().GetProperties())
            {
                var browsable = property.GetCustomAttribute<WebBrowsableAttribute>();
                if (browsable != null && browsable.Browsable)
                    Console.WriteLine("  " + property.Name + ": " + property.GetCustomAttribute<WebDisplayNameAttribute>().DisplayName);
            }
        }
        foreach (string name in args)
            part.GetType().GetProperty(name).SetValue(part, true);

        var page = new Page();
        page.Controls.Add(part);
        // After PreRender the part has set its Title and has not yet written its own lines.
        page.PreRenderComplete += delegate { Console.WriteLine("<h2>" + part.Title + "</h2>"); };
        page.ProcessRequest(new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(Console.Out)));
    }
}
