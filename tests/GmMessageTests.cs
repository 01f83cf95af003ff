/*
 * Sends a nested GM message structure to a Lua function as a table, checks how each value type is
 * converted, then reads the same table back into GMMessage's list of shown data.
 */
using System.Collections.Generic;
using System.Linq;
using FenroLix.Msic.Editor;
using LuaInterface;
using Xunit;
using Info = FenroLix.Msic.Editor.GMMessage.SendMsgValueInfo;
using Table = FenroLix.Msic.Editor.GMMessage.SendMsgInfoTable;

public class GmMessageTests : GameTest
{
    /// <summary>
    /// ToDictionary throws on a repeated name, so this also checks that the read-back gives unique
    /// value names.
    /// </summary>
    static Dictionary<string, string> Values(GMMessage.ReceivedMsgInfo info)
    {
        return info.valueInfos.ToDictionary(v => v.name, v => v.value);
    }

    /// <summary>A message structure becomes a nested Lua table for GMMessage.SendMsgHeadMessage and reads back.</summary>
    [Fact]
    public void MessageStructureRoundTripsThroughLua()
    {
        // This replaces the Lua GMMessage table so SendMsgHeadMessage only records the id and
        // table it is given.
        Lua.DoString("T2GmId = nil T2GmTable = nil GMMessage = {SendMsgHeadMessage = function(id, t) T2GmId = id T2GmTable = t end}");
        // A table with an empty name, and likewise a value with an empty name, appears in Lua
        // under the key __emptyName.
        Table empty = new Table("");
        empty.valueInfos = new List<Info> { new Info("id", "a", "string") };
        Table item = new Table("item");
        item.valueInfos = new List<Info> { new Info("count", "7.5", "number") };
        item.msgInfos = new List<Table> { empty };
        Table msg = GMMessage.Instance.CreateSendMsgInfo();
        // Expected conversions: "true" as a boolean gives true, "zz" as a number gives 0.0, and
        // the unknown type "date" gives nil, so "when" doesn't appear in the Lua table.
        msg.valueInfos = new List<Info>
        {
            new Info("name", "bob", "string"), new Info("", "x", "string"), new Info("vip", "true", "boolean"),
            new Info("gold", "2.5", "number"), new Info("bad", "zz", "number"), new Info("when", "1", "date"),
        };
        msg.msgInfos = new List<Table> { item };
        GMMessage.Instance.SendMessageToLua(1201, msg);

        Lua.DoString("local t = T2GmTable T2GmFlat = table.concat({t.name, t.__emptyName, tostring(t.vip), tostring(t.gold), "
            + "tostring(t.bad), tostring(t.when), tostring(t.item.count), t.item.__emptyName.id}, '|')");
        Assert.Equal(1201, System.Convert.ToInt32(Lua["T2GmId"]));
        Assert.Equal("bob|x|true|2.5|0.0|nil|7.5|a", Lua["T2GmFlat"]);

        // Reading back, plain values become strings and nested tables become entries in msgInfos,
        // keyed by their Lua names. Under ordinal order "__emptyName" sorts first because '_'
        // comes before lower-case letters. "when" is missing because it was nil. A boolean comes
        // back as "True".
        GMMessage.Instance.GetSendMessageFromLua("Login", (LuaTable)Lua["T2GmTable"]);
        GMMessage.GMShowData shown = GMMessage.Instance.showSendDataList.Last();
        Assert.Equal("Login", shown.msgName);
        Dictionary<string, string> top = Values(shown.receiveMsgInfo);
        Assert.Equal(new[] { "__emptyName", "bad", "gold", "name", "vip" }, top.Keys.OrderBy(k => k, System.StringComparer.Ordinal));
        Assert.Equal("bob", top["name"]);
        Assert.Equal("True", top["vip"]);
        Assert.Equal("2.5", top["gold"]);
        GMMessage.ReceivedMsgInfo sub = shown.receiveMsgInfo.msgInfos["item"];
        Assert.Equal("7.5", Values(sub)["count"]);
        Assert.Equal("a", Values(sub.msgInfos["__emptyName"])["id"]);
    }
}
