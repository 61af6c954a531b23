/*
 * Adds extension methods that pass objects to MiniJSON for encoding and decoding.
 */
using System.Collections;
using System.Collections.Generic;

/*
 * Class containing all the extension methods
 */
public static class MiniJsonExtensions
{
	public static string toJson( this Hashtable obj )
	{
		return MiniJSON.jsonEncode( obj );
	}


	public static string toJson( this Dictionary<string,string> obj )
	{
		return MiniJSON.jsonEncode( obj );
	}

	
	public static ArrayList arrayListFromJson( this string json )
	{
		// The as cast yields null when the top-level JSON value is not the requested collection
		// type.
		return MiniJSON.jsonDecode( json ) as ArrayList;
	}


	public static Hashtable hashtableFromJson( this string json )
	{
		return MiniJSON.jsonDecode( json ) as Hashtable;
	}

}
