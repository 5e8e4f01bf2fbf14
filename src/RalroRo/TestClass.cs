/*
 * Builds a serialization test fixture. One class holds numbered members covering primitives, a
 * Vector2, arrays, lists, hash sets, dictionaries with scalar, class and collection values, and
 * polymorphic references. A three-type hierarchy is registered for both attribute sets. CreateNew
 * fills an instance with random data: the Random* helpers produce single values, and the
 * Initialize* builders call those helpers once per element. Unity's integer Random.Range excludes
 * its upper bound, so every string length argument is 3 and every collection size drawn is 5.
 */
using System;
using System.Collections.Generic;
using System.Security;
using RalroRo;
using ProtoBuf;
using UnityEngine;

namespace RalroRo
{
    /// <summary>
    /// Each member carries the same number under BSMember and ProtoMember, so both serializers
    /// agree on the field layout.
    /// </summary>
    [BSContract]
    [ProtoContract]
    public class TestClass
    {
        //Value ranges
        public const int IntMinValue = int.MinValue; public const int IntMaxValue = int.MaxValue;
        public const float FloatMinValue = float.MinValue; public const float FloatMaxValue = float.MaxValue;

        /// <summary>
        /// This is the length range handed to GenerateBase64; with the exclusive upper bound, only
        /// 3 is ever drawn.
        /// </summary>
        public const int StringMinValue = 3; public const int StringMaxValue = 4;

        /// <summary>
        /// These bounds give RandomSize a value of 5 on every call.
        /// </summary>
        public const int IntMinCollectionSize = 5; public const int IntMaxCollectionSize = 6;

        //Base
        [BSMember(1)][ProtoMember(1)] public WireType EnemyType;

        [BSMember(2)][ProtoMember(2)] public int IntNotDefault;
        /// <summary>
        /// CreateNew never assigns FloatDefault or StringDefault, so they stay at 0 and null, while
        /// the NotDefault fields get random values.
        /// </summary>
        [BSMember(3)][ProtoMember(3)] public float FloatDefault;
        [BSMember(4)][ProtoMember(4)] public float FloatNotDefault;
        [BSMember(5)][ProtoMember(5)] public string StringDefault;
        [BSMember(6)][ProtoMember(6)] public string StringNotDefault;
        [BSMember(7)][ProtoMember(7)] public Vector2 Vector2Test;
        //Arrays

        [BSMember(8)][ProtoMember(8)] public int[] IntArray;
        [BSMember(9)][ProtoMember(9)] public string[] StringArray;
        [BSMember(10)][ProtoMember(10)] public float[] FloatArray;
        [BSMember(11)][ProtoMember(11)] public Vector4[] Vector4Array;
        /// <summary>
        /// RandomClass only ever yields the base TestClassInner; subclass instances appear only in
        /// the Inheritance members.
        /// </summary>
        [BSMember(12)][ProtoMember(12)] public TestClassInner[] ClassArray;

        //Lists
        [BSMember(13)][ProtoMember(13)] public List<string> StringList;
        [BSMember(14)][ProtoMember(14)] public List<int> IntList;
        [BSMember(15)][ProtoMember(15)] public List<Vector4> Vector4List;
        [BSMember(16)][ProtoMember(16)] public List<TestClassInner> ClassList;

        //HashSets
        [BSMember(17)][ProtoMember(17)] public HashSet<string> StringHashSet;
        /// <summary>
        /// Random ints can repeat, and a repeat collapses in the set, so this set can hold fewer
        /// than five values.
        /// </summary>
        [BSMember(18)][ProtoMember(18)] public HashSet<int> IntHashSet;
        [BSMember(19)][ProtoMember(19)] public HashSet<Vector4> Vector4HashSet;
        /// <summary>
        /// TestClassInner does not override equality, so each fresh instance is a distinct element
        /// and all five survive.
        /// </summary>
        [BSMember(20)][ProtoMember(20)] public HashSet<TestClassInner> ClassHashSet;

        //Dictionaries
        [BSMember(21)][ProtoMember(21)] public Dictionary<int, int> DictionaryIntInt;
        [BSMember(22)][ProtoMember(22)] public Dictionary<string, string> DictionaryStringString;
        /// <summary>
        /// Every WireType value comes from RandomEnum, which always returns WireType.String; a
        /// second key would make Dictionary.Add throw, so this dictionary is built with exactly one
        /// entry.
        /// </summary>
        [BSMember(23)][ProtoMember(23)] public Dictionary<WireType, WireType> DictionaryEnumEnum;
        [BSMember(24)][ProtoMember(24)] public Dictionary<int, TestClassInner> DictionaryIntClass;
        /// <summary>
        /// Class keys compare by reference, so freshly created keys never collide.
        /// </summary>
        [BSMember(25)][ProtoMember(25)] public Dictionary<TestClassInner, TestClassInner> DictionaryClassClass;

        /// <summary>
        /// The value lambda runs once per entry, so each key gets its own newly built collection
        /// rather than a shared one.
        /// </summary>
        [BSMember(26)][ProtoMember(26)] public Dictionary<int, int[]> DictionaryIntIntArray;
        [BSMember(27)][ProtoMember(27)] public Dictionary<int, List<int>> DictionaryIntIntList;
        [BSMember(28)][ProtoMember(28)] public Dictionary<int, HashSet<int>> DictionaryIntIntHashSet;

        [BSMember(29)][ProtoMember(29)] public Dictionary<string, int[]> DictionaryStringIntArray;
        [BSMember(30)][ProtoMember(30)] public Dictionary<string, List<int>> DictionaryStringIntList;
        [BSMember(31)][ProtoMember(31)] public Dictionary<string, HashSet<int>> DictionaryStringIntHashSet;
               
        [BSMember(32)][ProtoMember(32)] public Dictionary<TestClassInner, TestClassInner[]> DictionaryClassClassArray;
        [BSMember(33)][ProtoMember(33)] public Dictionary<TestClassInner, List<TestClassInner>> DictionaryClassClassList;
        [BSMember(34)][ProtoMember(34)] public Dictionary<TestClassInner, HashSet<TestClassInner>> DictionaryClassClassHashSet;

        //Inheritance
        [BSMember(35)][ProtoMember(35)] public TestClassInner InheritanceClass;
        /// <summary>
        /// CreateNew gives this array three fixed slots with null at index 1, so null elements are
        /// part of the serialized data.
        /// </summary>
        [BSMember(36)][ProtoMember(36)] public TestClassInner[] InheritanceArray;
        [BSMember(37)][ProtoMember(37)] public List<TestClassInner> InheritanceList;
        [BSMember(38)][ProtoMember(38)] public HashSet<TestClassInner> InheritanceHashSet;

        //------------------ 
        // Randomizers

        public static int RandomInt()
        {
            // The int overload never returns its maximum, so int.MaxValue itself is never
            // produced.
            return UnityEngine.Random.Range(TestClass.IntMinValue, TestClass.IntMaxValue);
        }

        public static float RandomFloat()
        {
            // Both bounds are ints, so the int overload runs and its result is widened to float.
            // Every value is therefore a whole number, and large ones are rounded to float
            // precision.
            return UnityEngine.Random.Range(TestClass.IntMinValue, TestClass.IntMaxValue);
        }

        public static string RandomString()
        {
            // Range(3, 4) always yields 3, so GenerateBase64 always receives 3.
            return UnityEngine.Random.Range(TestClass.StringMinValue, TestClass.StringMaxValue).GenerateBase64();
        }

        public static int RandomSize
        {
            // A new draw is made on each read, but Range(5, 6) always returns 5.
            get { return UnityEngine.Random.Range(TestClass.IntMinCollectionSize, TestClass.IntMaxCollectionSize); }
        }

        public static Vector2 RandomVector2()
        {
            return new Vector2(RandomFloat(), RandomFloat());
        }

        public static Vector4 RandomVector4()
        {
            return new Vector4(RandomFloat(), RandomFloat(), RandomFloat(), RandomFloat());
        }

        public static TestClassInner RandomClass()
        {
            return TestClassInner.CreateNew();
        }

        public static WireType RandomEnum()
        {
            // Every enum value produced is WireType.String, which is what limits
            // DictionaryEnumEnum to one entry.
            return WireType.String;
        }

        public static TestClassInner RandomInheritance()
        {
            // Yields 0, 1 or 2 with equal chance, choosing the base type, TestClassFloat or
            // TestClassString.
            var index = UnityEngine.Random.Range(0, 3);

            switch (index)
            {
                case 0: return TestClassInner.CreateNew();
                case 1: return TestClassFloat.CreateNew();
                case 2: return TestClassString.CreateNew();
                default: return TestClassInner.CreateNew();
            }
        }
        //-----------

        //Collection Initializers
        
        public static T[] InitializeArray<T>(int count, Func<T> newItem)
        {
            // The factory runs once per slot in index order; a count of 0 yields an empty array,
            // and a negative count throws.
            var result = new T[count];

            for (var i = 0; i < count; i++)
                result[i] = newItem();

            return result;
        }

        public static List<T> InitializeList<T>(int count, Func<T> newItem)
        {
            // The capacity is preset to count, so the list does not grow while it is filled; a
            // negative count throws.
            var result = new List<T>(count);

            for (var i = 0; i < count; i++)
                result.Add(newItem());

            return result;
        }

        public static HashSet<T> InitializeHashSet<T>(int count, Func<T> newItem)
        {
            // Adding a value already in the set has no effect, so the result can have fewer than
            // count elements.
            var result = new HashSet<T>();

            for (var i = 0; i < count; i++)
                result.Add(newItem());

            return result;
        }

        public static Dictionary<T, W> InitializeDictionary<T, W>(int count, Func<T> newKey, Func<W> newValue)
        {
            var result = new Dictionary<T, W>();

            // For each entry the key factory runs before the value factory, and Add throws
            // ArgumentException on a duplicate key.
            for (var i = 0; i < count; i++)
                result.Add(newKey(), newValue());

            return result;
        }
        //-----------

        //Create New
        public static TestClass CreateNew()
        {
            // Each RandomSize read is a separate draw, so every collection and each nested value
            // collection gets its own size.
            return new TestClass()
            {
                EnemyType = TestClass.RandomEnum(),
                IntNotDefault = TestClass.RandomInt(),
                FloatNotDefault = TestClass.RandomFloat(),
                StringNotDefault = TestClass.RandomString(),
                Vector2Test = TestClass.RandomVector2(),

                IntArray = InitializeArray(TestClass.RandomSize, RandomInt),
                StringArray = InitializeArray(TestClass.RandomSize, RandomString),
                FloatArray = InitializeArray(TestClass.RandomSize, RandomFloat),
                Vector4Array = InitializeArray(TestClass.RandomSize, RandomVector4),
                ClassArray = InitializeArray(TestClass.RandomSize, RandomClass),

                IntList = InitializeList(TestClass.RandomSize, RandomInt),
                StringList = InitializeList(TestClass.RandomSize, RandomString),
                Vector4List = InitializeList(TestClass.RandomSize, RandomVector4),
                ClassList = InitializeList(TestClass.RandomSize, RandomClass),

                IntHashSet = InitializeHashSet(TestClass.RandomSize, RandomInt),
                StringHashSet = InitializeHashSet(TestClass.RandomSize, RandomString),
                Vector4HashSet = InitializeHashSet(TestClass.RandomSize, RandomVector4),
                ClassHashSet = InitializeHashSet(TestClass.RandomSize, RandomClass),

                DictionaryIntInt = InitializeDictionary(TestClass.RandomSize, RandomInt, RandomInt),
                DictionaryStringString = InitializeDictionary(TestClass.RandomSize, RandomString, RandomString),
                DictionaryEnumEnum = InitializeDictionary(1, RandomEnum, RandomEnum),                
                DictionaryIntClass = InitializeDictionary(TestClass.RandomSize, RandomInt, RandomClass),
                DictionaryClassClass = InitializeDictionary(TestClass.RandomSize, RandomClass, RandomClass),

                DictionaryIntIntArray = InitializeDictionary(TestClass.RandomSize, RandomInt, () => InitializeArray(TestClass.RandomSize, RandomInt)),
                DictionaryIntIntList = InitializeDictionary(TestClass.RandomSize, RandomInt, () => InitializeList(TestClass.RandomSize, RandomInt)),
                DictionaryIntIntHashSet = InitializeDictionary(TestClass.RandomSize, RandomInt, () => InitializeHashSet(TestClass.RandomSize, RandomInt)),

                DictionaryStringIntArray = InitializeDictionary(TestClass.RandomSize, RandomString, () => InitializeArray(TestClass.RandomSize, RandomInt)),
                DictionaryStringIntList = InitializeDictionary(TestClass.RandomSize, RandomString, () => InitializeList(TestClass.RandomSize, RandomInt)),
                DictionaryStringIntHashSet = InitializeDictionary(TestClass.RandomSize, RandomString, () => InitializeHashSet(TestClass.RandomSize, RandomInt)),

                DictionaryClassClassArray = InitializeDictionary(TestClass.RandomSize, RandomClass, () => InitializeArray(TestClass.RandomSize, RandomClass)),
                DictionaryClassClassList = InitializeDictionary(TestClass.RandomSize, RandomClass, () => InitializeList(TestClass.RandomSize, RandomClass)),
                DictionaryClassClassHashSet = InitializeDictionary(TestClass.RandomSize, RandomClass, () => InitializeHashSet(TestClass.RandomSize, RandomClass)),

                InheritanceClass = TestClass.RandomInheritance(),
                InheritanceArray = new TestClassInner[] { TestClassInner.CreateNew(), null, TestClassInner.CreateNew() },
                InheritanceList = InitializeList(TestClass.RandomSize, RandomInheritance),
                InheritanceHashSet = InitializeHashSet(TestClass.RandomSize, RandomInheritance),
            };
        }
    }

    /// <summary>
    /// The ProtoInclude tags 2 and 3 must differ from IntField's member number 1. Each subtype's
    /// own fields are numbered separately, which is why both subclasses reuse 1.
    /// </summary>
    [ProtoContract]
    [BSInclude(3, typeof(TestClassString))]
    [BSInclude(2, typeof(TestClassFloat))]
    [ProtoInclude(3, typeof(TestClassString))]
    [ProtoInclude(2, typeof(TestClassFloat))]
    [BSContract]
    public class TestClassInner
    {
        [ProtoMember(1)][BSMember(1)] public int IntField;

        /// <summary>
        /// Each subclass hides this method with its own CreateNew, so a call through a type name
        /// builds that exact type.
        /// </summary>
        public static TestClassInner CreateNew()
        {
            return new TestClassInner()
            {
                IntField = TestClass.RandomInt()
            };
        }
    }

    [ProtoContract]
    public class TestClassFloat : TestClassInner
    {
        [ProtoMember(1)][BSMember(1)] public float FloatField;

        /// <summary>
        /// Sets the inherited IntField as well, so subtype instances carry data at both levels.
        /// </summary>
        public static new TestClassFloat CreateNew()
        {
            return new TestClassFloat()
            {
                IntField = TestClass.RandomInt(),
                FloatField = TestClass.RandomFloat()
            };
        }
    }

    [ProtoContract]
    public class TestClassString : TestClassInner
    {
        [ProtoMember(1)][BSMember(1)] public string StringField;

        public static new TestClassString CreateNew()
        {
            return new TestClassString()
            {
                IntField = TestClass.RandomInt(),
                StringField = TestClass.RandomString()
            };
        }
    }
}
