/*
 * Checks that FakeJSON.Parse splits a flat object into parallel key and value arrays, and rejects
 * an unclosed one.
 */
using System;
using Xunit;

public class FakeJSONTests
{
    [Fact]
    public void ParsesCampaignItemLine()
    {
        FakeJSON json = FakeJSON.Parse("{\"item\":2,\"num\":30}");
        // Keys keep their quotation marks, while numeric values stay as their raw text.
        Assert.Equal(new[] { "\"item\"", "\"num\"" }, json.Key);
        Assert.Equal(new[] { "2", "30" }, json.Value);
    }

    [Fact]
    public void MissingBraceIsAFormatError()
    {
        Assert.Throws<FormatException>(() => FakeJSON.Parse("{\"item\":2,\"num\":30"));
    }
}
