// Stand-in for the Unity engine: Canvas keeps its sorting values; when switched off, show and click skip what is under it.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }
}
