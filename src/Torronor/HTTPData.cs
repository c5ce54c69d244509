/*
 * Builds request parameters. CreateData pairs parallel key and value arrays into a dictionary, and
 * GenerateURL joins such a dictionary into a query string.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Torronor
{
    public class HTTPData {
	
	    public static Dictionary<string, string> CreateData(string[] keys, string[] values) {
		    // Arrays of unequal length yield an empty dictionary, not an exception, so the request
		    // goes out with no parameters; a duplicate key makes Add throw.
		    if (keys.Length < values.Length || keys.Length > values.Length) {
			    return new Dictionary<string, string> ();
		    }

		    var request = new Dictionary<string, string> ();
		    for (int i = 0; i < keys.Length; ++i) {
			    request.Add (keys [i], values [i]);
		    }

		    return request;
	    }
	
	
	    public static string GenerateURL(Dictionary<string,string> data)  {
		    // Keys and values are joined as given, with no escaping: {a:1, b:2} gives "?a=1&b=2",
		    // and an empty dictionary gives just "?".
		    var result = "?" + String.Join("&", data.Select(x => x.Key + "=" + x.Value).ToArray());
		    return result;
	    }
    }
}
