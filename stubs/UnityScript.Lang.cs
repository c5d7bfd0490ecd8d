// Stand-in for UnityScript.Lang.Array from the Unity engine: not Unity's code, a list made from an object[].
namespace UnityScript.Lang
{
    public class Array : System.Collections.ArrayList
    {
        public Array(object[] values) : base(values)
        {
        }
    }
}
