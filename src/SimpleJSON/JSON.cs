using UnityEngine;

namespace SimpleJSON
{
	public static class JSON
    {
		/// <summary>
		/// Static entry point so callers can write JSON.Parse; the parsing itself is done by
		/// JSONNode.Parse.
		/// </summary>
		public static JSONNode Parse(string aJSON)
        {
			return JSONNode.Parse(aJSON);
        }
    }//end of JSON class
}//end of SimpleJSON namespace
