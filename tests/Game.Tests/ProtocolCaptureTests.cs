/*
 * Checks that ProtocolCollect files each protocol line (index, command number, title and body,
 * separated by pipes) into send, receive and combined lists and into dictionaries keyed by command
 * number. It also checks that each Clear method empties only its own group. A second test checks
 * the three text-encoding helpers on short strings.
 */
using Xunit;

[Collection("Game")]
public class ProtocolCaptureTests
{
    [Fact]
    public void SentAndReceivedProtocolsAreRecordedByCommandAndCleared()
    {
        ProtocolCollect pc = ProtocolCollect.Instance;
        // The collector is a shared instance, so it is emptied first to keep entries from earlier
        // tests out of the counts.
        pc.Clear();
        pc.InsertSendProtocol("1|1001|login|{\"name\":\"a\"}");
        pc.InsertResviceProtocol("2|1001|login back|{\"ok\":1}");
        pc.InsertResviceProtocol("3|2002|chat|你好");

        Assert.Equal(new[] { "1|1001|login|{\"name\":\"a\"}" }, pc.sendProList);
        Assert.Equal(2, pc.recvProList.Count);
        Assert.Equal(3, pc.totalProList.Count);
        ProtocolStruct chat = pc.recvProDict["3|2002|chat|你好"];
        Assert.Equal(3, chat.index);
        Assert.Equal(2002, chat.CmdNo);
        Assert.Equal("chat", chat.Title);
        Assert.Equal("你好", chat.Body);
        Assert.Equal(2, pc.totalProIndexDict[1001].Count);
        Assert.Single(pc.sendProIndexDict[1001]);
        Assert.Equal(new[] { 1001, 2002 }, pc.recvProIndexDict.Keys);

        pc.ClearSend();
        Assert.Empty(pc.sendProList);
        Assert.Empty(pc.sendProIndexDict);
        Assert.Equal(3, pc.totalProDict.Count);
        pc.ClearRecv();
        Assert.Empty(pc.recvProDict);
        Assert.Equal(3, pc.totalProList.Count);
        pc.ClearTotal();
        Assert.Empty(pc.totalProList);
        Assert.Empty(pc.totalProIndexDict);
    }

    [Fact]
    public void TheStringHelpersKeepAsciiAndUtf8Text()
    {
        ProtocolCollect pc = ProtocolCollect.Instance;
        // A character outside ASCII is expected to come back as a question mark.
        Assert.Equal("abc?", pc.get_ascll("abcé"));
        Assert.Equal("cmd 1001", pc.get_gb18030("cmd 1001"));
        Assert.Equal("你好 ok", pc.get_uft8("你好 ok"));
    }
}
