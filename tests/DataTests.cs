/*
 * Checks the game's data code: the angle lists of the gizmo command, JSON loading that falls back
 * to defaults, recaching, the TestClass generator against its ProtoMember and BSMember tags, and
 * protobuf round trips of TestClassInner's subtypes. These tests share static state such as Host's
 * scene and cached instances, and the assembly attribute runs tests one at a time.
 */
using System.Linq;
using ProtoBuf;
using RalroRo;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataTests
{
    /// <summary>
    /// This loader's Instance is expected to keep the field initializer's value of 7, the default
    /// the test name speaks of.
    /// </summary>
    public class Unshipped : JsonLoader<Unshipped>
    {
        public int Value = 7;
    }

    [Fact]
    public void GizmoListsTheAnglesOfBothSegments()
    {
        Host.NewScene();
        GameScene.Build();
        Commands.Run("gizmo 1 1 0 0 0 0");
        Assert.Equal(new float[] { 45, 90, 45, 90, 0, 0 }, GameScene.Gizmo.AToBAngles);
        // With six arguments, the projected angles equal the plain ones.
        Assert.Equal(GameScene.Gizmo.AToBAngles, GameScene.Gizmo.AToBProjectedAngles);

        Commands.Run("gizmo 1 1 0 0 0 0 90");
        // A seventh argument, 90, changes the projected list; rounding to whole degrees keeps
        // float error in the projection from failing the comparison.
        Assert.Equal(new float[] { 135, 90, -45, -90, 0, 180 }, GameScene.Gizmo.AToBProjectedAngles.Select(Mathf.RoundToInt).Select(i => (float)i));
        // One line per segment.
        Assert.Equal(2, Gizmos.Lines.Count);
    }

    [Fact]
    public void JsonLoaderReadsTheShippedFileOrMakesADefault()
    {
        Assert.Equal("Restocking...", LanguageManager.Get("restock"));
        Assert.Equal("no_such_key", LanguageManager.Get("no_such_key"));
        Assert.Equal(7, Unshipped.Instance.Value);

        LanguageManager.Instance.Texts["restock"] = "changed";
        // Recaching drops the edited in-memory copy, so the value from the file comes back.
        LanguageManager.RecacheInstance();
        Assert.Equal("Restocking...", LanguageManager.Get("restock"));
    }

    [Fact]
    public void TestClassFillsEveryMemberAsItsConstantsSay()
    {
        var test = TestClass.CreateNew();
        Assert.Equal(3, test.StringNotDefault.Length);
        Assert.All(new System.Collections.ICollection[] { test.IntArray, test.StringList, test.Vector4List, test.DictionaryIntClass, test.DictionaryClassClassHashSet, test.InheritanceList },
            c => Assert.Equal(5, c.Count));
        Assert.Single(test.DictionaryEnumEnum);
        // The second slot of this array may be null, while the loop below requires every other
        // member except StringDefault to be non-null.
        Assert.Null(test.InheritanceArray[1]);
        Assert.All(test.InheritanceList.Concat(test.InheritanceHashSet).Append(test.InheritanceClass),
            i => Assert.Contains(i.GetType(), new[] { typeof(TestClassInner), typeof(TestClassFloat), typeof(TestClassString) }));

        // IsLiteral leaves out const fields, so only data fields are checked.
        foreach (var field in typeof(TestClass).GetFields().Where(f => !f.IsLiteral))
        {
            Assert.True(field.Name == "StringDefault" || field.GetValue(test) != null, field.Name);
            var proto = field.GetCustomAttributes(typeof(ProtoMemberAttribute), false).Cast<ProtoMemberAttribute>().SingleOrDefault();
            var bs = field.GetCustomAttributes(typeof(BSMemberAttribute), false).Cast<BSMemberAttribute>().SingleOrDefault();
            // A field carries both serializer attributes or neither, and when it has both, their
            // tags match.
            Assert.Equal(proto == null, bs == null);
            Assert.Equal(proto?.Tag, bs?.Tag);
        }
    }

    [Fact]
    public void ProtobufRoundTripKeepsEachSubtype()
    {
        var items = new TestClassInner[] { TestClassInner.CreateNew(), TestClassFloat.CreateNew(), TestClassString.CreateNew() };
        foreach (var item in items)
        {
            // DeepClone serializes and deserializes through protobuf; getting the same runtime
            // type back shows that the subtype is kept.
            var copy = Serializer.DeepClone(item);
            Assert.Equal(item.GetType(), copy.GetType());
            Assert.Equal(item.IntField, copy.IntField);
        }
        Assert.Equal(((TestClassFloat)items[1]).FloatField, ((TestClassFloat)Serializer.DeepClone(items[1])).FloatField);
        Assert.Equal(((TestClassString)items[2]).StringField, ((TestClassString)Serializer.DeepClone(items[2])).StringField);
    }
}
