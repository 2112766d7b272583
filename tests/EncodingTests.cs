using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The message encodings.
public class EncodingTests
{
    [Fact]
    public void XEncodeRoundTripsIntsAndText()
    {
        foreach (int value in new[] { 0, 1, -1, 0x0469A288, int.MinValue })
            Assert.Equal(value, Utilities.XDecode(Utilities.XEncode(value)));
        Assert.Equal("Hello, wörld", Utilities.XDecodeString(Utilities.XEncode("Hello, wörld".ToCharArray())));
        Assert.Equal("", Utilities.XDecodeString(Utilities.XEncode(new byte[0])));
        // XDecode also reads plain Base64 text: the encoding of three zero bytes comes back as 0.
        Assert.Equal(0, Utilities.XDecode(Utilities.Base64Encode(new byte[3])));
        Assert.Null(Utilities.XEncode((byte[])null));
    }

    [Fact]
    public void Base64RoundTripsAndRejectsGarbage()
    {
        Assert.Equal("aGk=", Utilities.Base64Encode("hi"));
        Assert.Equal("Ünïcode", Utilities.Base64Decode(Utilities.Base64Encode("Ünïcode".ToCharArray())));
        Assert.Null(Utilities.Base64Decode(null));
        Assert.Throws<FormatException>(() => Utilities.Base64Decode("not base64!"));
    }

    [Fact]
    public void ObfuscateMessageScramblesUnlessTheCornersMatch()
    {
        char[] original = "Thank you for playing".ToCharArray();
        char[] message = new char[original.Length];
        // With differing corner values the message must change yet keep the same characters, so
        // only positions are swapped.
        Utilities.ObfuscateMessage(ref message, ref original, 0, 1);
        Assert.NotEqual(original, message);
        Assert.Equal(original.OrderBy(c => c), message.OrderBy(c => c));

        // Equal corner values leave the original untouched.
        Utilities.ObfuscateMessage(ref message, ref original, 0x0469A288, 0x0469A288);
        Assert.Equal(original, message);
    }

    [Fact]
    public void ObfuscateMessageShowsQuestionMarksWhenSwapsCannotChangeIt()
    {
        char[] original = "aaaa".ToCharArray();
        char[] message = new char[original.Length];
        // With every character alike no swap can change the text, so the whole message is shown as
        // question marks.
        Utilities.ObfuscateMessage(ref message, ref original, 0, 1);
        Assert.Equal("????", new string(message));
    }

    [Fact]
    public void NameFromIdFollowsItsBitLayout()
    {
        var resources = new GameObject("Resources").AddComponent<Resources>();
        Assert.Equal("AberrantAppetizer5", resources.GetNameFromId(0x00A03005));
    }
}
