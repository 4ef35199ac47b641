/*
 * Holds one maze's completion flag and converts it to and from a string dictionary under
 * "complete", which reads as false when absent.
 */
using System.Collections.Generic;
using MiniJSON;

namespace RMRMenu
{
    public struct MazeInfo
    {
        private bool p_complete;
		
        public MazeInfo(Dictionary<string, string> lSource) {
            p_complete = lSource.ContainsKey("complete") ? bool.Parse(lSource["complete"]) : false;
        }
		
        public Dictionary<string, string> Package() {
            Dictionary<string,string> lOut = new Dictionary<string, string>();
            // bool.ToString writes "True" or "False", which bool.Parse reads back.
            lOut.Add("complete", p_complete.ToString());
            return lOut;
        }
		
        public bool complete { get {return p_complete; } set{ p_complete = value; } }
    }
}
