/*
 * Checks the platform bridge's startup handshake by capturing what it writes to the console and
 * feeding it fake native replies in the Android and iOS formats. Sent swaps the console writer
 * around one action so the outgoing calls can be read back. The first test has both replies arrive
 * before the timeout. The second sends none, lets the frames run out and then shows that late
 * replies change nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

public class SdkTests : GameTest
{
    static string Sent(Action action)
    {
        // Keeps the current writer so it can be put back. Later tests and the test runner keep
        // their console even if this capture throws.
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // Restoring in finally means an exception in the action still leaves Console.Out as it
        // was, and the exception still propagates.
        try { action(); } finally { Console.SetOut(console); }
        return log.ToString();
    }

    /// <summary>Init asks the native side for phone and location info; the callback fires once both well-formed replies are in, before the timeout, and not again after it.</summary>
    [Theory]
    [InlineData(false, "Ret_PhoneInfo", "Ret_LBSPos", "#")]
    [InlineData(true, "5", "3", "char#")]
    public void Init_FinishesOnceWhenRepliesArrive(bool ios, string phone, string lbs, string split)
    {
        int finished = 0;
        List<bool> located = new List<bool>();
        // The same test body drives either agent. Only the message keys and separator in the
        // inline data differ, for example "#" for Android and "char#" for iOS.
        Action<string> reply = ios ? (Action<string>)IOSAgent.Instance.ReceiveMsg : AndroidAgent.Instance.ReceiveMsg;
        string sent = Sent(() => SDKManager.Instance.Init(() => finished++));
        Assert.Contains("currentActivity.OnUnityCall(Req_PhoneInfo)", sent);
        Assert.Contains("currentActivity.OnUnityCall(Req_LBSPos)", sent);
        reply(phone + split + "languageName|fr;countryName|FR");
        // A bare location key and one whose pairs are split by the message separator instead of
        // ';' are both sent before the good reply. The zero count below shows neither counts as
        // the location answer.
        reply(lbs);
        reply(lbs + split + "lat|1" + split + "lng|2");
        Assert.Equal(0, finished);
        // The location callback is registered after Init has started but before the good reply, so
        // it is answered by that reply with true rather than by the timeout.
        SDKManager.Instance.DoOnceLocation(located.Add);
        reply(lbs + split + "lat|1;lng|2");
        Assert.Equal(1, finished);
        // Runs well past the timeout the second test measures, to show that the finish callback
        // does not fire a second time.
        Frames(60);
        Assert.Equal(1, finished);
        Assert.Equal(new[] { true }, located);
        Assert.Equal("fr", SDKManager.Instance.GetLocalLanguageName());
        Assert.Equal("FR", SDKManager.Instance.GetPhoneCountry());
        Assert.Equal("lat|1;lng|2", SDKManager.Instance.Req_LbsInfo());
    }

    /// <summary>Without replies Init finishes at 1.5 s and location at 1 s (false); later replies reach neither; payloads go out after '#'.</summary>
    [Fact]
    public void Init_FinishesAtTimeoutAndIgnoresLateReplies()
    {
        int finished = 0;
        List<bool> located = new List<bool>();
        SDKManager.Instance.Init(() => finished++);
        SDKManager.Instance.DoOnceLocation(located.Add);
        // Before any reply has come in, the location query already returns this error payload
        // rather than an empty string.
        Assert.Equal("errorCode|-1", SDKManager.Instance.Req_LbsInfo());
        // After 40 frames the location wait (1 s) has ended with false, but Init (1.5 s) has not.
        // Init finishes by frame 48, which places its timeout between those frames.
        Frames(40);
        Assert.Equal(0, finished);
        Assert.Equal(new[] { false }, located);
        Frames(8);
        Assert.Equal(1, finished);
        // These replies are well formed and use the Android keys. The unchanged counts show that
        // nothing listens once both waits have timed out.
        AndroidAgent.Instance.ReceiveMsg("Ret_PhoneInfo#a|1");
        AndroidAgent.Instance.ReceiveMsg("Ret_LBSPos#b|2");
        Assert.Equal(1, finished);
        Assert.Equal(new[] { false }, located);
        Assert.Contains("currentActivity.OnUnityCall(ReqCopyText#hi)", Sent(() => SDKManager.Instance.ReqCopyToClipboard("hi")));
    }
}
