/*
 * Checks the SimpleJSON parser as it reads server replies: nested lookups, lazy nodes for missing
 * keys, conversions from text, null for malformed input, and array indexing out of range.
 */
using SimpleJSON;
using Xunit;

public class SimpleJSONTests
{
    [Fact]
    public void ParsesNestedObjectsAndArraysAsTheServerSendsThem()
    {
        JSONNode reply = JSON.Parse("{\"status\": 200, \"usuario\": {\"name\": \"Ana \\\"A\\\"\", \"coins\": \"150\"}, \"cards\": [{\"id\": 3}, {\"id\": 7}]}");

        Assert.Equal(200, reply["status"].AsInt);
        // Escaped quotes in a string are decoded.
        Assert.Equal("Ana \"A\"", (string)reply["usuario"]["name"]);
        // A number sent as text still reads as an int.
        Assert.Equal(150, reply["usuario"]["coins"].AsInt);
        Assert.Equal(2, reply["cards"].Count);
        Assert.Equal(7, reply["cards"][1]["id"].AsInt);
    }

    [Fact]
    public void MissingKeysAreLazyNodesThatEqualNullAndReadEmpty()
    {
        JSONNode reply = JSON.Parse("{\"a\": {}}");

        // Missing keys compare equal to null even when chained, while a present empty object does
        // not.
        Assert.True(reply["missing"] == null);
        Assert.True(reply["a"]["b"]["c"] == null);
        Assert.False(reply["a"] == null);
        Assert.Equal("", reply["missing"].Value);
        Assert.Equal(0, reply["missing"].AsInt);
        Assert.False(reply["missing"].AsBool);
    }

    [Fact]
    public void ConvertsValuesFromTheirText()
    {
        JSONNode reply = JSON.Parse("{\"f\": \"2.5\", \"d\": 1e3, \"t\": true, \"one\": \"1\", \"zero\": 0, \"word\": \"abc\"}");

        Assert.Equal(2.5f, reply["f"].AsFloat);
        Assert.Equal(1000.0, reply["d"].AsDouble);
        // The original number text is kept as the Value.
        Assert.Equal("1e3", reply["d"].Value);
        Assert.True(reply["t"].AsBool);
        // Text "1" reads as true and number 0 as false.
        Assert.True(reply["one"].AsBool);
        Assert.False(reply["zero"].AsBool);
        // Non-numeric text reads as 0.
        Assert.Equal(0, reply["word"].AsInt);
    }

    [Theory]
    [InlineData("Service unavailable")]
    [InlineData("{\"status\": 200")]
    [InlineData("{\"a\" 1}")]
    [InlineData("[1, 2")]
    [InlineData("")]
    public void BadTextParsesToNull(string text)
    {
        Assert.Null(JSON.Parse(text));
    }

    [Fact]
    public void ArrayReadsOutOfRangeAsLazyAndAppendsOutOfRangeWrites()
    {
        var array = (JSONArray)JSON.Parse("[\"a\", \"b\"]");

        Assert.True(array[5] == null);
        Assert.True(array[-1] == null);
        Assert.True(array["key"] == null);

        // Out-of-range writes append in write order: index 5 lands at 2 and index -1 at 3, while
        // index 0 is overwritten.
        array[5] = "c";
        array[-1] = "d";
        array[0] = "z";

        Assert.Equal(4, array.Count);
        Assert.Equal("z", (string)array[0]);
        Assert.Equal("c", (string)array[2]);
        Assert.Equal("d", (string)array[3]);
        // Removing an index past the end returns null.
        Assert.Null(array.Remove(9));
    }
}
