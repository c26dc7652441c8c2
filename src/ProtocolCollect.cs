/*
 * Keeps a record of protocol strings in the form index|CmdNo|Title|Body, with one store for sent
 * records, one for received records and one combined store. Each insert parses the string into a
 * ProtocolStruct. It then adds the record to three stores for its own direction and to the same
 * three for the total: a list of raw strings, a dictionary keyed by the raw string, and a
 * dictionary of lists keyed by CmdNo. The Clear methods empty one direction or the total on their
 * own, so clearing sends alone leaves those records in the total stores. Instance lazily creates
 * one shared copy.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class ProtocolCollect
{
    private static ProtocolCollect _instance;
    //协议部分
    public List<string> sendProList = new List<string>();
    public List<string> recvProList = new List<string>();
    public List<string> totalProList = new List<string>();

    /// <summary>
    /// Each CmdNo maps to its records in insertion order; inserting the same string twice adds a
    /// second entry here and in the lists, while the string-keyed dictionaries just overwrite.
    /// </summary>
    public Dictionary<int, List<ProtocolStruct>> recvProIndexDict = new Dictionary<int, List<ProtocolStruct>>();//接受协议
    public Dictionary<int, List<ProtocolStruct>> sendProIndexDict = new Dictionary<int, List<ProtocolStruct>>();//发送协议
    public Dictionary<int, List<ProtocolStruct>> totalProIndexDict = new Dictionary<int, List<ProtocolStruct>>();//总量协议

    public Dictionary<string, ProtocolStruct> sendProDict = new Dictionary<string, ProtocolStruct>();//发送协议
    public Dictionary<string, ProtocolStruct> recvProDict = new Dictionary<string, ProtocolStruct>();//接受协议
    public Dictionary<string, ProtocolStruct> totalProDict = new Dictionary<string, ProtocolStruct>();//总量协议

    /// <summary>
    /// Insert counters; they count duplicates too and go back to zero only in the matching Clear
    /// method.
    /// </summary>
    private int sendProNum;
    private int recvproNum;
    private int totalproNum;

    public static ProtocolCollect Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ProtocolCollect();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 插入收到协议
    /// </summary>
    /// <param name="protocol">protocol</param>
    public void InsertResviceProtocol(string protocol)
    {
        // Fewer than four fields throws IndexOutOfRangeException and a non-numeric first or second
        // field throws FormatException; text after a fourth pipe is dropped, so "1|5|t|a|b" keeps
        // Body "a".
        string[] strs = protocol.Split("|".ToCharArray());
        ProtocolStruct tmp = new ProtocolStruct();
        tmp.index = int.Parse(strs[0]);
        tmp.CmdNo = int.Parse(strs[1]);
        tmp.Title = strs[2];
        // The UTF-8 round trip returns well-formed text unchanged.
        tmp.Body = get_uft8(strs[3]);

        recvProList.Add(protocol);
        totalProList.Add(protocol);

        recvProDict[protocol] = tmp;
        totalProDict[protocol] = tmp;

        // The list for a CmdNo is created on its first record so the Add below always finds one.
        if (!recvProIndexDict.ContainsKey(tmp.CmdNo))
        {
            recvProIndexDict[tmp.CmdNo] = new List<ProtocolStruct>();
        }
        if (!totalProIndexDict.ContainsKey(tmp.CmdNo))
        {
            totalProIndexDict[tmp.CmdNo] = new List<ProtocolStruct>();
        }
        recvProIndexDict[tmp.CmdNo].Add(tmp);
        totalProIndexDict[tmp.CmdNo].Add(tmp);

        recvproNum++;
        totalproNum++;
    }

    /// <summary>
    /// 插入发送协议
    /// </summary>
    /// <param name="protocol"></param>
    public void InsertSendProtocol(string protocol)
    {
        // Parsing and failure cases are the same as in InsertResviceProtocol; only the
        // direction-specific stores differ.
        string[] strs = protocol.Split("|".ToCharArray());
        ProtocolStruct tmp = new ProtocolStruct();
        tmp.index = int.Parse(strs[0]);
        tmp.CmdNo = int.Parse(strs[1]);
        tmp.Title = strs[2];
        tmp.Body = get_uft8(strs[3]);
        sendProList.Add(protocol);
        totalProList.Add(protocol);

        sendProDict[protocol] = tmp;
        totalProDict[protocol] = tmp;
        if (!sendProIndexDict.ContainsKey(tmp.CmdNo))
        {
            sendProIndexDict[tmp.CmdNo] = new List<ProtocolStruct>();
        }
        if (!totalProIndexDict.ContainsKey(tmp.CmdNo))
        {
            totalProIndexDict[tmp.CmdNo] = new List<ProtocolStruct>();
        }
        sendProIndexDict[tmp.CmdNo].Add(tmp);
        totalProIndexDict[tmp.CmdNo].Add(tmp);

        sendProNum++;
        totalproNum++;
    }

    /// <summary>
    /// 清除所有保存的协议
    /// </summary>
    public void Clear()
    {
        // The three clears touch separate collections, so their order does not matter.
        ClearTotal();
        ClearSend();
        ClearRecv();
    }

    /// <summary>
    /// 清除保存的所有协议
    /// </summary>
    public void ClearTotal()
    {
        totalProIndexDict.Clear();
        totalproNum = 0;
        totalProList.Clear();
        totalProDict.Clear();
    }

    /// <summary>
    /// 清除保存的发送协议
    /// </summary>
    public void ClearSend()
    {
        sendProIndexDict.Clear();
        sendProNum = 0;
        sendProList.Clear();
        sendProDict.Clear();
    }

    /// <summary>
    /// 清除保存的收到协议
    /// </summary>
    public void ClearRecv()
    {
        recvProIndexDict.Clear();
        recvproNum = 0;
        recvProList.Clear();
        recvProDict.Clear();
    }

    /// <summary>
    /// 转成ACSII码
    /// </summary>
    /// <param name="unicodeString"></param>
    /// <returns></returns>
    public string get_ascll(string unicodeString)
    {
        // Characters outside ASCII come back as '?', so "é1" yields "?1".
        byte[] bytes = Encoding.ASCII.GetBytes(unicodeString);
        string resultString = Encoding.ASCII.GetString(bytes);

        return resultString;
    }

    public string get_gb18030(string unicodeString)
    {
        // GetEncoding throws if the runtime has no GB18030 encoding available; GB18030 covers all
        // of Unicode, so well-formed text returns unchanged.
        byte[] bytes = Encoding.GetEncoding("GB18030").GetBytes(unicodeString);
        string resultString = Encoding.GetEncoding("GB18030").GetString(bytes);

        return resultString;
    }

    public string get_uft8(string unicodeString)
    {
        // Lone surrogates come back as U+FFFD; other text is returned as it was.
        byte[] bytes = Encoding.UTF8.GetBytes(unicodeString);
        string resultString = Encoding.UTF8.GetString(bytes);

        return resultString;
    }
}

/// <summary>
/// A value type, so each list and dictionary holds its own copy and changing one copy leaves the
/// others as they were.
/// </summary>
public struct ProtocolStruct
{
    public int index { get; set; }
    public int CmdNo { get; set; }
    public string Title { get; set; }
    public string Body { get; set; }
}
