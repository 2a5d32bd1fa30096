/*
 * Checks that the Login form component raises OnSubmit with a LoginSubmitArgs holding the typed
 * user name, password and remember-me flag once the form is submitted.
 */
using Core.Blazor.Components.Identity;
using Core.Blazor.Models;

namespace Core.Blazor.Tests;

public class LoginFormTests : BunitContext
{
    [Fact]
    public void Login_raises_OnSubmit_with_user_name_password_and_remember_me()
    {
        LoginSubmitArgs? submitted = null;
        var cut = Render<Login>(p => p.Add(c => c.OnSubmit, args => submitted = args));

        cut.Find("input[type=text]").Change("alice@example.com");
        cut.Find("input[type=password]").Change("s3cret");
        cut.Find("input[type=checkbox]").Change(true);
        cut.Find("form").Submit();

        Assert.Equal(new LoginSubmitArgs("alice@example.com", "s3cret", true), submitted);
    }
}
