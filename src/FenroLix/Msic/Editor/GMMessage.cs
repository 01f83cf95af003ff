/*
 * Converts GM message data between Lua tables and C# trees so it can be shown or sent. Tables
 * coming from Lua go through LoopTables. It walks each level depth-first, stores scalar entries as
 * strings and gives each nested table its own child node. The finished tree is appended, with its
 * message name, to either the received list or the sent list. In the other direction,
 * LoopSendInfos and SetTableValue turn a SendMsgInfoTable tree into a new Lua table, which is
 * passed with a message id to the Lua function GMMessage.SendMsgHeadMessage. Nothing here removes
 * entries from either list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FenroLix.Common.Singleton;
using LuaInterface;

namespace FenroLix.Msic.Editor
{
    public class GMMessage : TSingleton<GMMessage>
    {
        /// <summary>
        /// One typed leaf to send. Its type must be "string", "boolean" or "number" for
        /// SetTableValue to write it; any other type leaves the key unset.
        /// </summary>
        public class SendMsgValueInfo
        {
            public string name;
            public string value;
            public string type;
            public SendMsgValueInfo(string name, string value, string type)
            {
                this.name = name;
                this.value = value;
                this.type = type;
            }
        }

        /// <summary>
        /// Tree node for sending: valueInfos become scalar keys, and each msgInfos child becomes a
        /// nested Lua table keyed by its tableName. The root's own tableName is never written as a
        /// key, and both lists may be null.
        /// </summary>
        public class SendMsgInfoTable
        {
            public string tableName;
            public List<SendMsgValueInfo> valueInfos;
            public List<SendMsgInfoTable> msgInfos;

            public SendMsgInfoTable(string tableName)
            {
                this.tableName = tableName;
            }
        }

        public class MsgValueInfo
        {
            public string name;
            public string value;

            public MsgValueInfo(string name, string value)
            {
                this.name = name;
                this.value = value;
            }
        }

        /// <summary>
        /// Tree node built from a Lua table. Both collections stay null until LoopTables meets a
        /// scalar or a nested table at that level, so an empty Lua table yields a node whose two
        /// members are null.
        /// </summary>
        public class ReceivedMsgInfo
        {
            public List<MsgValueInfo> valueInfos;
            /// <summary>
            /// Keyed by the nested table's key as a string, so a numeric Lua key appears as its
            /// ToString text; for example, 1 becomes "1".
            /// </summary>
            public Dictionary<string, ReceivedMsgInfo> msgInfos;
        }

        public class GMShowData
        {
            public string msgName;
            public ReceivedMsgInfo receiveMsgInfo;
        }

        /// <summary>
        /// Filled by GetMessageFromLua; the send list below is filled by GetSendMessageFromLua.
        /// </summary>
        public List<GMShowData> showReceiveDataList = new List<GMShowData>();
        public List<GMShowData> showSendDataList = new List<GMShowData>();

        private GMMessage()
        {

        }

        #region Lua.Get

        /// <summary>
        /// Records a message received from Lua by turning the table into a ReceivedMsgInfo tree and
        /// appending it, with its name, to showReceiveDataList.
        /// </summary>
        public void GetMessageFromLua(string msgName, LuaTable table)
        {
            ReceivedMsgInfo receiveMsgInfo = new ReceivedMsgInfo();
            LoopTables(table, receiveMsgInfo);
            GMShowData gmShowData = new GMShowData()
            {
                msgName = msgName,
                receiveMsgInfo = receiveMsgInfo
            };
            showReceiveDataList.Add(gmShowData);
        }

        /// <summary>
        /// 当消息从Lua SendMsgHead发送出来的时候，调用这个接口
        /// </summary>
        public void GetSendMessageFromLua(string msgName, LuaTable table)
        {
            ReceivedMsgInfo receiveMsgInfo = new ReceivedMsgInfo();
            LoopTables(table, receiveMsgInfo);
            GMShowData gmShowData = new GMShowData()
            {
                msgName = msgName,
                receiveMsgInfo = receiveMsgInfo
            };
            showSendDataList.Add(gmShowData);
        }

        #endregion



        #region Lua.Send
        /// <summary>
        /// Default root with null lists; sending it produces an empty Lua table.
        /// </summary>
        public SendMsgInfoTable CreateSendMsgInfo()
        {
            return new SendMsgInfoTable("tablename");
        }

        /// <summary>
        /// 发送指定消息射的消息结构
        /// </summary>
        public void SendMessageToLua(int msgId, SendMsgInfoTable msgInfo)
        {
            // A null msgInfo falls back to the default root, so an empty table is still sent.
            if (msgInfo == null)
            {
                msgInfo = CreateSendMsgInfo();
            }
            LuaTable tableInfo = CreateLuaDataTable(msgInfo);

            // The Lua side receives the id and the built table as its two arguments.
            TSingleton<LuaManager>.Instance.Call<int, LuaTable>("GMMessage.SendMsgHeadMessage", msgId, tableInfo);
        }

        private LuaTable CreateLuaDataTable(SendMsgInfoTable msgInfo)
        {
            LuaTable table = TSingleton<LuaManager>.Instance.CreateLuaTable();
            LoopSendInfos(msgInfo, table);
            return table;
        }

        /// <summary>
        /// Fills the table recursively: scalars first, then one fresh sub-table per child, attached
        /// under the child's name and then filled. An empty name is stored under "__emptyName", so
        /// two empty-named siblings share that key and the later one overwrites the earlier.
        /// </summary>
        private void LoopSendInfos(SendMsgInfoTable msgInfo, LuaTable table)
        {
            if (msgInfo.valueInfos != null && msgInfo.valueInfos.Count > 0)
            {
                for (int i = 0; i < msgInfo.valueInfos.Count; i++)
                {
                    SetTableValue(msgInfo.valueInfos[i].name == string.Empty ? "__emptyName" : msgInfo.valueInfos[i].name,
                        msgInfo.valueInfos[i].value, msgInfo.valueInfos[i].type, table);
                }
            }

            if (msgInfo.msgInfos != null && msgInfo.msgInfos.Count > 0)
            {
                for (int i = 0; i < msgInfo.msgInfos.Count; i++)
                {
                    LuaTable subTable = TSingleton<LuaManager>.Instance.CreateLuaTable();
                    // The sub-table is attached before it is filled; since it is a reference, its
                    // contents show up in the parent once the recursion finishes.
                    table[msgInfo.msgInfos[i].tableName == string.Empty ? "__emptyName" : msgInfo.msgInfos[i].tableName] = subTable;
                    LoopSendInfos(msgInfo.msgInfos[i], subTable);
                }
            }
        }

        #endregion



        #region 获得数据结构


        /// <summary>
        /// Reads one Lua table level through its dictionary view. Values that are not a LuaTable
        /// become name/value string pairs. Nested tables get their own ReceivedMsgInfo and are
        /// walked before the next entry of this level.
        /// </summary>
        private void LoopTables(LuaTable table, ReceivedMsgInfo msgInfo)
        {            
            LuaDictTable luaDict = table.ToDictTable();
            IEnumerator<DictionaryEntry> en = luaDict.GetEnumerator();
            while (en.MoveNext())
            {
                LuaTable subTable = en.Current.Value as LuaTable;
                if (subTable == null)
                {
                    // If ToString fails on one entry, the error is logged and only that entry is
                    // skipped; the rest of the walk continues.
                    try
                    {
                        if (msgInfo.valueInfos == null)
                        {
                            msgInfo.valueInfos = new List<MsgValueInfo>();
                        }
                        msgInfo.valueInfos.Add(new MsgValueInfo(en.Current.Key.ToString(), en.Current.Value.ToString()));
                    }
                    catch (Exception ex)
                    {
                        Debug.LogError("error: " + ex);
                    }                    
                }
                else
                {
                    if (msgInfo.msgInfos == null)
                    {
                        msgInfo.msgInfos = new Dictionary<string, ReceivedMsgInfo>();
                    }
                    ReceivedMsgInfo curReceiveInfo = new ReceivedMsgInfo();
                    msgInfo.msgInfos.Add(en.Current.Key.ToString(), curReceiveInfo);
                    LoopTables(subTable, curReceiveInfo);
                }
            }
            // Both the enumerator and the dictionary view are released once this level has been
            // read.
            en.Dispose();
            luaDict.Dispose();
        }

        /// <summary>
        /// Converts the string value by type before storing it. bool.TryParse leaves false on bad
        /// input, so "yes" stores false; double.TryParse leaves 0, so "abc" stores 0. Unknown types
        /// fall through without writing anything.
        /// </summary>
        private void SetTableValue(string key, string value, string type, LuaTable table)
        {
            switch (type)
            {
                case "string":
                    table[key] = value;
                    break;
                case "boolean":
                    bool vBool;
                    bool.TryParse(value, out vBool);
                    table[key] = vBool;
                    break;
                case "number":
                    double vNumber;
                    double.TryParse(value, out vNumber);
                    table[key] = vNumber;
                    break;
            }
        }


        #endregion
    }
}
