/*
 * An ArrayList of XMLNodes used as a stack; Push returns the new count.
 */
using System.Collections;


public class XMLNodeList : ArrayList	
{
	public XMLNodeList() : base()
	{
		
	}
	
	
	/// <summary>
	/// Pop takes the last element; on an empty list the index is -1, which throws.
	/// </summary>
	public XMLNode Pop()
	{
		XMLNode tempNode = null;
		
		tempNode = (XMLNode)this[Count - 1] ;
		
		Remove(tempNode);
		
		return tempNode;
	}
	
	public int Push(XMLNode item)
	{
		Add(item);
		return Count;
	}
}
