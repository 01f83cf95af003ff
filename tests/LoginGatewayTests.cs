/*
 * Runs SystemLoginGateway's login from Lua against a LocalServer that answers /gw/login with a
 * canned JSON reply, keeps the posted form body, and serves a notice text under /cdn/. Login first
 * resets the Lua result globals and defines the success, failure and notice callbacks. It then
 * calls ReqLoginByUserName with the server's /gw/ URL as the gateway. The reply's msg code chooses
 * the outcome.
 */
using System;
using FenroLix.Common.State;
using UnityEngine;
using Xunit;

public class LoginGatewayTests : GameTest
{
    string reply;
    string form;

    LocalServer Gateway()
    {
        return new LocalServer((path, body) =>
        {
            if (path == "/gw/login")
            {
                // Keeps the posted body so tests can check which fields were sent.
                form = body;
                return reply;
            }
            // Every other path gets a null reply, which the missing-notice case relies on.
            return path == "/cdn/notice.txt" ? "服务器维护 02:00-04:00" : null;
        });
    }

    static void Login(LocalServer server)
    {
        Lua.DoString("T2Ok = nil T2Fail = nil T2Notice = nil function T2LoginOk(...) T2Ok = table.concat({...}, '|') end "
            + "function T2LoginFail(code) T2Fail = code end function ShowServerInfoDialogue(text) T2Notice = text end "
            + "SystemLoginGateway.Instance:ReqLoginByUserName('tester', '" + server.Url + "/gw/', 'android', T2LoginOk, T2LoginFail)");
    }

    /// <summary>Code 1: the reply's fields reach Lua's success callback while the login state polls.</summary>
    [Fact]
    public void SuccessReplyReachesLuaWhileLoginStatePolls()
    {
        using (LocalServer server = Gateway())
        {
            reply = "{\"msg\":1,\"uuid\":\"u-7\",\"userId\":42,\"time\":1700000000123,\"check\":513,\"ip\":\"127.0.0.1\",\"port\":9001}";
            GameLoginState state = new GameLoginState(new GameStateController(), GameStateEnum.Login);
            Login(server);
            // The login state is updated while waiting, so the reply arrives while the state
            // polls. The success callback receives msg, userId, uuid, time, check, ip and port, in
            // that order.
            Assert.True(RunUntil(() => { state.Update(Time.deltaTime); return Lua["T2Ok"] != null; }));
            // The time value exceeds 32 bits and still arrives with all its digits.
            Assert.Equal("1|42|u-7|1700000000123|513|127.0.0.1|9001", Lua["T2Ok"]);
            Assert.Null(Lua["T2Fail"]);
            // The form carries the user name as openid and the platform as type.
            Assert.Contains("openid=tester", form);
            Assert.Contains("type=android", form);
        }
    }

    /// <summary>Code 3 shows the downloaded notice (failure only if it can't be had); other codes fail.</summary>
    [Theory]
    [InlineData(3, "/cdn/notice.txt", "服务器维护 02:00-04:00", null)]
    [InlineData(3, "/cdn/missing.txt", null, 3)]
    [InlineData(6, "/cdn/notice.txt", null, 6)]
    public void OtherResultCodes(int code, string notice, string shown, int? failed)
    {
        using (LocalServer server = Gateway())
        {
            // The notice field is a full URL on the same server, so code 3 makes a second
            // download.
            reply = "{\"msg\":" + code + ",\"notice\":\"" + server.Url + notice + "\"}";
            Login(server);
            // The gateway is advanced here by calling Update directly.
            Assert.True(RunUntil(() => { SystemLoginGateway.Instance.Update(); return Lua["T2Notice"] != null || Lua["T2Fail"] != null; }));
            // Extra frames let a late second callback show up before the asserts run.
            Frames(5);
            Assert.Equal(shown, Lua["T2Notice"]);
            // Lua returns numbers as doubles, so the failure code is converted before comparing.
            Assert.Equal(failed, Lua["T2Fail"] == null ? (int?)null : Convert.ToInt32(Lua["T2Fail"]));
            Assert.Null(Lua["T2Ok"]);
        }
    }
}
