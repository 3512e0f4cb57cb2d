// Stand-in for UnityEngine.Assertions.Assert (Unity engine): a failed check logs an assertion (Debug.LogAssertion), or
// throws AssertionException when Assert.raiseExceptions is set, as Unity does. The checks always run here.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        readonly string m_UserMessage;
        public AssertionException(string message, string userMessage) : base(message) { m_UserMessage = userMessage; }
        /// <summary>
        /// Puts the user message after the failure text. Unity's AssertionException puts the user
        /// message first, then a newline, then the failure text.
        /// </summary>
        public override string Message { get { return m_UserMessage != null ? base.Message + "\n" + m_UserMessage : base.Message; } }
    }

    public static class Assert
    {
        public static bool raiseExceptions = false;

        static void Fail(string message, string userMessage)
        {
            if (raiseExceptions) throw new AssertionException(message, userMessage);
            // The logged text also has the user message second, while Unity logs the user message
            // first, then a newline, then the failure text.
            Debug.LogAssertion(userMessage != null ? message + "\n" + userMessage : message);
        }

        static bool IsNullLike(object o) { return o == null || (o is Object uo && uo == null); }

        public static void IsTrue(bool condition) { IsTrue(condition, null); }
        public static void IsTrue(bool condition, string message) { if (!condition) Fail("Assertion failure. Value was False\nExpected: True", message); }
        public static void IsFalse(bool condition) { IsFalse(condition, null); }
        public static void IsFalse(bool condition, string message) { if (condition) Fail("Assertion failure. Value was True\nExpected: False", message); }

        public static void IsNull<T>(T value) where T : class { IsNull(value, null); }
        public static void IsNull<T>(T value, string message) where T : class { if (!IsNullLike(value)) Fail("Assertion failure. Value was not Null\nExpected: Value was Null", message); }
        public static void IsNull(Object value) { IsNull(value, null); }
        public static void IsNull(Object value, string message) { if (value != null) Fail("Assertion failure. Value was not Null\nExpected: Value was Null", message); }
        public static void IsNotNull<T>(T value) where T : class { IsNotNull(value, null); }
        public static void IsNotNull<T>(T value, string message) where T : class { if (IsNullLike(value)) Fail("Assertion failure. Value was Null\nExpected: Value was not Null", message); }
        public static void IsNotNull(Object value) { IsNotNull(value, null); }
        public static void IsNotNull(Object value, string message) { if (value == null) Fail("Assertion failure. Value was Null\nExpected: Value was not Null", message); }

        public static void AreEqual<T>(T expected, T actual) { AreEqual(expected, actual, null); }
        public static void AreEqual<T>(T expected, T actual, string message) { AreEqual(expected, actual, message, EqualityComparer<T>.Default); }
        public static void AreEqual<T>(T expected, T actual, string message, IEqualityComparer<T> comparer)
        {
            if (expected is Object ue && actual is Object ua ? ue != ua : !comparer.Equals(actual, expected))
                Fail("Assertion failure. Values are not equal.\nExpected: " + expected + " == " + actual, message);
        }
        public static void AreEqual(Object expected, Object actual, string message) { if (expected != actual) Fail("Assertion failure. Values are not equal.\nExpected: " + expected + " == " + actual, message); }
        public static void AreEqual(int expected, int actual) { AreEqual<int>(expected, actual, null); }
        public static void AreEqual(int expected, int actual, string message) { AreEqual<int>(expected, actual, message); }

        public static void AreNotEqual<T>(T expected, T actual) { AreNotEqual(expected, actual, null); }
        public static void AreNotEqual<T>(T expected, T actual, string message) { AreNotEqual(expected, actual, message, EqualityComparer<T>.Default); }
        public static void AreNotEqual<T>(T expected, T actual, string message, IEqualityComparer<T> comparer)
        {
            if (expected is Object ue && actual is Object ua ? ue == ua : comparer.Equals(actual, expected))
                Fail("Assertion failure. Values are equal.\nExpected: " + expected + " != " + actual, message);
        }
        public static void AreNotEqual(Object expected, Object actual, string message) { if (expected == actual) Fail("Assertion failure. Values are equal.\nExpected: " + expected + " != " + actual, message); }

        public static void AreApproximatelyEqual(float expected, float actual) { AreApproximatelyEqual(expected, actual, null, 0.00001f); }
        public static void AreApproximatelyEqual(float expected, float actual, string message) { AreApproximatelyEqual(expected, actual, message, 0.00001f); }
        public static void AreApproximatelyEqual(float expected, float actual, float tolerance) { AreApproximatelyEqual(expected, actual, null, tolerance); }
        public static void AreApproximatelyEqual(float expected, float actual, string message, float tolerance)
        {
            if (Math.Abs(actual - expected) > tolerance) Fail("Assertion failure. Values are not close enough.\nExpected: " + expected + " == " + actual, message);
        }
        public static void AreNotApproximatelyEqual(float expected, float actual) { AreNotApproximatelyEqual(expected, actual, null, 0.00001f); }
        public static void AreNotApproximatelyEqual(float expected, float actual, string message, float tolerance)
        {
            if (Math.Abs(actual - expected) <= tolerance) Fail("Assertion failure. Values are too close.\nExpected: " + expected + " != " + actual, message);
        }
    }
}
