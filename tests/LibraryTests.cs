/*
 * Checks the helper library in memory. It covers parameter collections that drop an ID when given
 * their absent value and copy through a serializable form, and object lists with append or replace
 * registration and partial-ID filters. It also covers wildcard patterns, text cleanup and a
 * two-level dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Zalriria.DynamicParameters;
using Zalriria.Enums;
using Zalriria.Tools;

public class LibraryTests : SceneTest
{
    [Fact]
    public void ParametersTakeTheAbsentValueAsRemovalAndConvertByCopy()
    {
        var p = new DynamicParameters();
        p.ints.Register("lives", 3);
        // Registering 0 stores nothing, and the second "speed" registration replaces 2.5 with 4.
        p.ints.Register("none", 0);
        p.floats.Register("speed", 2.5f);
        p.floats.Register("speed", 4);
        // The converted copies still return 3 and 4 after p is emptied below, so conversion copies
        // the lists rather than sharing them.
        IntParameters ints = p.ints.ConvertToSerializableClass().ConvertToStandardClass();
        FloatParameters floats = p.floats.ConvertToSerializableClass().ConvertToStandardClass();
        p.ints.Register("lives", 0);
        p.floats.Register("speed", 0);
        Assert.Empty(p.ints.idList);
        Assert.Empty(p.floats.valuesList);
        Assert.Equal(3, ints.GetByID("lives"));
        Assert.Equal(4, floats.GetByID("speed"));
        Assert.Throws<ArgumentNullException>(() => new SerializableFloatParameters().ConvertToStandardClass());

        var colors = new ColorParameters();
        colors.Register("frame", Color.red);
        colors.Register("sill", Color.white);
        Assert.Equal(new[] { "frame" }, colors.idList);
        // White is the absent color and the match is approximate: an alpha of 1.000001 still
        // removes "frame".
        colors.Register("frame", new Color(1, 1, 1, 1.000001f));
        Assert.Empty(colors.idList);
    }

    [Fact]
    public void ObjectListsRegisterUniqueOrAppendedAndFilterByPartialId()
    {
        GameObject a = new GameObject("A"), b = new GameObject("B");
        var p = new ObjectListParameters();
        // A single object replaces the list by default, leaving [b]; with false it appends unless
        // already present, so "frame_right" ends as [a, b].
        p.Register("frame_left", a);
        p.Register("frame_left", b);
        p.Register("frame_right", a, false);
        p.Register("frame_right", b, false);
        p.Register("frame_right", b, false);
        // A list appends by default with duplicates kept, giving [a, b, a]; with true it replaces,
        // leaving [b] for "shutter".
        p.Register("sill", new List<GameObject> { a });
        p.Register("sill", new List<GameObject> { b, a });
        p.Register("shutter", new List<GameObject> { a });
        p.Register("shutter", new List<GameObject> { b }, true);
        Assert.Equal(new[] { b }, p.GetByID("frame_left"));
        Assert.Equal(new[] { a, b }, p.GetByID("frame_right"));
        Assert.Equal(new[] { a, b, a }, p.GetByID("sill"));
        Assert.Equal(new[] { b }, p.GetByID("shutter"));
        Assert.Equal(new[] { "frame_left", "frame_right" }, p.GetParametersByPartialID(PartialString.StartsWith, "frame").idList);
        Assert.Equal(new[] { "frame_right" }, p.GetParametersByPartialID(PartialString.EndsWith, "right").idList);
        Assert.Equal(new[] { "sill" }, p.GetParametersByPartialID(PartialString.Identical, "sill").idList);

        // Registering null removes the ID, as does emptying its list; the remaining IDs keep their
        // registration order.
        p.Register("frame_left", (GameObject)null);
        p.UnRegister("frame_right", a);
        p.UnRegister("frame_right", b);
        Assert.Equal(new[] { "sill", "shutter" }, p.idList);
    }

    [Theory]
    [InlineData("*", StringTools.StringTest.All, "", true)]
    [InlineData("ext", StringTools.StringTest.Exactly, " ext ", true)]
    [InlineData("ext*", StringTools.StringTest.StartsWith, "interior", false)]
    [InlineData("*rior", StringTools.StringTest.EndsWith, "exterior", true)]
    [InlineData("*ter*", StringTools.StringTest.Contains, "exterior", true)]
    [InlineData("ex*or", StringTools.StringTest.None, "interior", false)]
    public void PatternsPickTheirTest(string pattern, StringTools.StringTest test, string value, bool matches)
    {
        // A lone star means All, no star Exactly, a trailing star StartsWith, a leading one
        // EndsWith, stars at both ends Contains and a middle star None; " ext " matching "ext"
        // shows surrounding spaces are ignored.
        Assert.Equal(test, StringTools.GetStringTest(pattern, out _));
        Assert.Equal(matches, StringTools.HasPattern(value, pattern));
    }

    [Fact]
    public void StringToolsCleanText()
    {
        // The expected text flattens the accents and the ligature, and lowercases the initial É
        // while keeping N capital.
        Assert.Equal("elephant a Noel, coeur", StringTools.RemoveAccents("Éléphant à Noël, cœur"));
        Assert.Equal("1200mm", StringTools.RemoveSpaces("1 200 mm"));
        Assert.True(StringTools.TestString("  ", StringTools.StringTest.Empty, ""));
        Assert.False(StringTools.TestString(null, StringTools.StringTest.NotEmpty, ""));
    }

    [Fact]
    public void MultiKeyIndexerAddsAnInnerDictionaryButContainsKeyDoesNot()
    {
        var d = new MultiKeyDictionary<string, string, int>();
        Assert.False(d.ContainsKey("a", "x"));
        Assert.Empty(d);
        // The indexer creates an inner dictionary for "a", and another for "b" on a mere read,
        // hence a count of 2; ContainsKey creates none.
        d["a"]["x"] = 1;
        Assert.True(d.ContainsKey("a", "x"));
        Assert.False(d.ContainsKey("a", "y"));
        Assert.Empty(d["b"]);
        Assert.Equal(2, d.Count);
    }
}
