// Stand-in for the Facebook service (an outside service): not rebuilt. With no signed-in account an
// invite or a share fails with a message; only a test's own call to SignIn signs in an account with
// a number of friends, and then an invite reports that number.
using System;
using UnityEngine;

public static class Facebook
{
    static int friends = -1;

    /// <summary>For tests only: signs in an account with the given number of friends (-1 signs out).</summary>
    public static void SignIn(int friendCount) { friends = friendCount; }

    public static void Invite(Action<int> succeeded, Action<string> failed)
    {
        if (friends < 0) { failed("Sign in to Facebook to invite friends."); return; }
        Engine.Print("facebook: invited " + friends + " friends");
        succeeded(friends);
    }

    public static void Share(string text, Action succeeded, Action<string> failed)
    {
        if (friends < 0) { failed("Sign in to Facebook to share."); return; }
        Engine.Print("facebook: shared \"" + text + "\"");
        succeeded();
    }
}
