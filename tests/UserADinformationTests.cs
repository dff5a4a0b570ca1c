/*
 * Each test gets its own instance, so xUnit runs the constructor before every test: it writes a
 * two-account directory file and sets the current account's SID. The part is then run on a page
 * that writes into a string, and the tests check that text and the part's Title.
 */
using System;
using System.IO;
using System.Web;
using System.Web.UI;
using Xunit;
using Part = UserADinformation.UserADinformation;

// One class: the tests share the process-wide settings USER_SID and AD_DIRECTORY.
public class UserADinformationTests
{
    public UserADinformationTests()
    {
        // Entries are split by the blank line after the first account's mail line.
        string directory = Path.GetTempFileName();
        File.WriteAllText(directory,
            "# two accounts\n" +
            "dn: CN=First,DC=test\nobjectSid: S-1-5-21-1-2-3-1001\ndisplayName: First User\nmail: first@test\n\n" +
            "dn: CN=Second,DC=test\nobjectSid: S-1-5-21-1-2-3-1002\ndisplayName: Second User\nmail: second@test\n" +
            "lastLogon: 2026-12-01 08:30:00\npwdLastSet: 2026-11-02 09:15:00\n");
        Environment.SetEnvironmentVariable("AD_DIRECTORY", directory);
        // This matches only the second entry's objectSid, so the first account's values never
        // appear in the output.
        Environment.SetEnvironmentVariable("USER_SID", "S-1-5-21-1-2-3-1002");
    }

    // Runs the part on a page as the host does, and returns what the page wrote.
    static string Run(Part part)
    {
        var output = new StringWriter();
        var page = new Page();
        page.Controls.Add(part);
        page.ProcessRequest(new HttpContext(new HttpRequest("", "http://localhost/", ""), new HttpResponse(output)));
        return output.ToString();
    }

    [Fact]
    public void ShowsTheCurrentAccountsDirectoryDetails()
    {
        string html = Run(new Part { DispName = true, EmailAdr = true, LastLogon = true, LastPwSet = true, AcountExpir = true });

        Assert.Contains("Display Name: Second User<br>", html);
        Assert.Contains("Email Address: second@test<br>", html);
        // The expected time uses the current culture's default DateTime text.
        Assert.Contains("Last Logon: " + new DateTime(2026, 12, 1, 8, 30, 0) + "<br>", html);
        Assert.Contains("Last Password Set: " + new DateTime(2026, 11, 2, 9, 15, 0) + "<br>", html);
        // The second entry has no accountExpires, so AccountExpirationDate is null and the value
        // is empty.
        Assert.Contains("Account Expiration Date: <br>", html);
        Assert.DoesNotContain("First", html);
    }

    [Fact]
    public void ShowsOnlyTheItemsAnEditorTurnedOn()
    {
        // With no option turned on, only whitespace is written.
        Assert.Equal("", Run(new Part()).Trim());
        Assert.Equal("Email Address: second@test<br>", Run(new Part { EmailAdr = true }).Trim());
    }

    [Fact]
    public void HeadsThePartUserADInformation()
    {
        var part = new Part();
        Run(part);
        Assert.Equal("User AD information", part.Title);
    }
}
