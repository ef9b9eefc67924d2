/*
 * Exercises helpers outside the game scenes. The URL helpers are checked through the links they
 * write to the captured Out log. The JSON node tree is checked for parsing, lookup, editing, text
 * and binary output, and rejection of malformed text.
 */
using System;
using System.IO;
using System.Linq;
using SimpleJSON;
using Xunit;

public class PartsTests : GameTest
{
    [Fact]
    public void UtilityOpensTheDeveloperPageAndAMailWithAnEncodedSubject()
    {
        UtilityFunc.LoadDeveloperPage(Constants.GoogleDeveloperID);
        Assert.Contains("[open url] https://play.google.com/store/apps/dev?id=" + Constants.GoogleDeveloperID, Out);
        UtilityFunc.OpenMail("support@gamestudio.example", "Level 3 & more #1 é");
        // Each space becomes %20, the ampersand %26, the hash %23 and the accented letter its two
        // UTF-8 bytes, so the subject survives the mailto link; the body stays empty.
        Assert.Contains("[open url] mailto:support@gamestudio.example?subject=Level%203%20%26%20more%20%231%20%C3%A9&body=", Out);
    }

    const string Text = "{\"name\": \"Ball \\\"Maze\\\"\\n\\u0041\", \"levels\": [1, 2.5, -3e2], \"ok\": true, \"none\": null, \"empty\": {}}";

    [Fact]
    public void ParseIndexesEditsAndPrintsBackTheSameTree()
    {
        JSONNode root = JSON.Parse(Text);
        Assert.IsType<JSONClass>(root);
        Assert.Equal("Ball \"Maze\"\nA", root["name"].Value);
        Assert.Equal(3, root["levels"].Count);
        Assert.Equal("2.5", root["levels"][1].Value);
        // Object children can also be read by position: index 2 is the third key, ok.
        Assert.Equal("true", root[2].Value);
        Assert.Equal(5, root.Count);
        Assert.Equal("{\"name\":\"Ball \\\"Maze\\\"\\nA\", \"levels\":[1, 2.5, -3e2], \"ok\":true, \"none\":null, \"empty\":{}}", root.ToString());
        Assert.Equal(root.ToString(), JSON.Parse(root.ToString()).ToString());
        Assert.Equal(root.ToString(), JSON.Parse(root.ToString("  ")).ToString());
        Assert.Contains("\n     \"ok\" : true", root.ToString("  "));

        // An absent key reads as an empty value without being added, so the count stays 5.
        Assert.Equal("", root["missing"].Value);
        Assert.Equal(5, root.Count);
        root["missing"]["inner"].Value = "x";
        Assert.Equal("x", root["missing"]["inner"].Value);
        // Adding under an existing key replaces that node rather than creating a second levels
        // entry.
        root.Add("levels", new JSONData("replaced"));
        Assert.Equal("replaced", root["levels"].Value);
        Assert.Equal("replaced", root.Remove("levels").Value);
        Assert.Null(root.Remove("levels"));
        Assert.NotNull(root.Remove(0));
        JSONNode ok = root["ok"];
        Assert.Same(ok, root.Remove(ok));
        // After removing levels, then name at position 0, then ok, the children left keep their
        // insertion order.
        Assert.Equal(new[] { "null", "{}", "{\"inner\":\"x\"}" }, root.Childs.Select(c => c.ToString()));
    }

    [Fact]
    public void SerializeWritesEveryNodeKind()
    {
        MemoryStream stream = new MemoryStream();
        JSON.Parse("{\"a\": [\"x\", 1]}").Serialize(new BinaryWriter(stream));
        BinaryReader reader = new BinaryReader(new MemoryStream(stream.ToArray()));
        // Traced layout: a tag byte, an Int32 child count, then for an object each key string
        // ahead of its child; leaves are a tag plus a string, so the number 1 is stored as text.
        Assert.Equal((byte)JSONBinaryTag.Class, reader.ReadByte());
        Assert.Equal(1, reader.ReadInt32());
        Assert.Equal("a", reader.ReadString());
        Assert.Equal((byte)JSONBinaryTag.Array, reader.ReadByte());
        Assert.Equal(2, reader.ReadInt32());
        Assert.Equal((byte)JSONBinaryTag.Value, reader.ReadByte());
        Assert.Equal("x", reader.ReadString());
        Assert.Equal((byte)JSONBinaryTag.Value, reader.ReadByte());
        Assert.Equal("1", reader.ReadString());
        Assert.Equal(stream.Length, reader.BaseStream.Position);
    }

    [Theory]
    [InlineData("{\"a\": \"open")]
    [InlineData("{\"a\" 1}")]
    [InlineData("{a: 1}")]
    [InlineData("[1, 2")]
    [InlineData("[1] 2")]
    [InlineData("[tru]")]
    [InlineData("[1.2.3]")]
    [InlineData("\"\\u00G1\"")]
    [InlineData("")]
    public void ParseRefusesMalformedText(string text)
    {
        Assert.Throws<FormatException>(() => JSON.Parse(text));
    }
}
