// Stand-in for two small engine namespaces the scripts import (UnityEngine.Assertions,
// UnityEngine.Serialization). Not the engine's code.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition)
        {
            if (!condition)
            {
                throw new System.Exception("Assertion failed");
            }
        }
    }
}

namespace UnityEngine.Serialization
{
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
            this.oldName = oldName;
        }

        public string oldName { get; }
    }
}
