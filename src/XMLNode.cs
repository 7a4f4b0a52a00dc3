/*
 * A Hashtable-based XML node whose getters walk a '>'-separated path and cast the result with as,
 * which gives null when the type differs.
 */
using System.Collections;


public class XMLNode : Hashtable
{
	
	public XMLNode()
	{
		
	}
	
	public XMLNodeList GetNodeList(string path)
	{
		return GetObject(path) as XMLNodeList ;
	}
	
	public XMLNode GetNode(string path)
	{
		return GetObject(path) as XMLNode ;
	}
	
	public string GetValue(string path)
	{
		return GetObject(path) as string ;
	}
	
	/// <summary>
	/// Each segment is a key into the current node. A list result makes the next segment an
	/// int.Parse index into that list, and any other result returns at once. For example,
	/// "items&gt;0&gt;name" returns the name value of items[0].
	/// </summary>
	private object GetObject(string path)
	{
		string[] pathelements = path.Split(new char[] {'>'} );
		
		XMLNode now = this;
		XMLNodeList nowlist = null;
		
		bool islist = false;
		
		for(int i = 0 ; i < pathelements.Length ; i++)
		{
			if ( islist )
			{ 
				now = (XMLNode)nowlist[int.Parse(pathelements[i])];
				
				islist = false;
				continue;
			}
			object result = now[pathelements[i]];
			if ( result is ArrayList )
			{
				nowlist = (XMLNodeList)result;
				islist = true;
			}
			else 
			{
				return result;
			} 
		}
		
		if ( islist )
		{
			return nowlist;
		}
		
		return now;
	
	}
}
