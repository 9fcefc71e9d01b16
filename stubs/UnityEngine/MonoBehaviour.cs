// Stand-in for the engine's MonoBehaviour, coroutines and yield instructions, written from the
// game's calls. Coroutines, Invoke and the lifecycle messages run from the frame loop in Runtime.
// Not the engine's code.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly string MethodName;
        internal readonly IEnumerator Routine;
        internal readonly System.Collections.Generic.Stack<IEnumerator> Stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object Waiting;
        internal double ResumeAt;
        internal int StartedFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            Routine = routine;
            MethodName = methodName;
            Stack.Push(routine);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool AwakeCalled;
        internal bool EnableCalled;
        internal bool StartCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var method = Runtime.FindMethod(GetType(), methodName, value);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            var routine = (IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            return Runtime.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutines(this, c => c.Routine == routine);
        public void StopCoroutine(string methodName) => Runtime.StopCoroutines(this, c => c.MethodName == methodName);
        public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutines(this, c => c == routine);
        public void StopAllCoroutines() => Runtime.StopCoroutines(this, c => true);

        public void Invoke(string methodName, float time) => Runtime.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Runtime.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Runtime.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Runtime.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Runtime.IsInvoking(this, methodName);
    }
}
