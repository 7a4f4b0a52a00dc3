/*
 * Holds two helpers: a command-line argument parser and a Unity component that sends HTTP
 * requests. CalbeviaCmdLineArgument turns switch-style arguments into name/value pairs that are
 * read through its indexer. CalbeviaHttpRequest finds or creates one shared scene object and
 * starts each GET or POST as a WWW request. A coroutine waits for each request and then calls the
 * callback with the response text and the caller's args passed through unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security;
using System.Security.Cryptography;
using UnityEngine;


////////////////////////////////////////////////////////
public class CalbeviaCmdLineArgument
{
    /// <summary>
    /// StringDictionary keys are case-insensitive, and a missing key reads as null.
    /// </summary>
    private System.Collections.Specialized.StringDictionary Parameters;
    
    public CalbeviaCmdLineArgument(string[] Args)
    {
        Parameters = new System.Collections.Specialized.StringDictionary();
        // Splits at a leading "-", "--" or "/" and at "=" or ":". For example, "-name=val" gives
        // ["", "name", "val"], "--flag" gives ["", "flag"], and "val" gives ["val"].
        System.Text.RegularExpressions.Regex Spliter =
        new System.Text.RegularExpressions.Regex(@"^-{1,2}|^/|=|:",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase |
            System.Text.RegularExpressions.RegexOptions.Compiled);

        // Strips one optional quote at each end, so "'abc'" becomes "abc".
        System.Text.RegularExpressions.Regex Remover =
            new System.Text.RegularExpressions.Regex(@"^['""]?(.*?)['""]?$",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase |
                System.Text.RegularExpressions.RegexOptions.Compiled);

        // Holds the name of a switch still waiting for its value in the next argument.
        string Parameter = null;
        string[] Parts;
        foreach (string Arg in Args)
        {
            // Produces at most three parts, so "-a=b=c" keeps "b=c" as the value.
            Parts = Spliter.Split(Arg, 3);
            switch (Parts.Length)
            {
                // A bare value attaches to the pending switch and is ignored when none is pending.
                case 1:
                    if (Parameter != null)
                    {
                        if (!Parameters.ContainsKey(Parameter))
                        {
                            Parts[0] = Remover.Replace(Parts[0], "$1");
                            Parameters.Add(Parameter, Parts[0]);
                        }
                        Parameter = null;
                    }
                    break;
                // A new switch turns any pending one into "true". For example, "-v -n x" stores
                // v="true" and n="x".
                case 2:
                    if (Parameter != null)
                    {
                        if (!Parameters.ContainsKey(Parameter))
                            Parameters.Add(Parameter, "true");
                    }
                    Parameter = Parts[1];
                    break;
                // The ContainsKey checks mean the first value seen for a name is the one kept.
                case 3:
                    if (Parameter != null)
                    {
                        if (!Parameters.ContainsKey(Parameter))
                            Parameters.Add(Parameter, "true");
                    }
                    Parameter = Parts[1];
                    if (!Parameters.ContainsKey(Parameter))
                    {
                        Parts[2] = Remover.Replace(Parts[2], "$1");
                        Parameters.Add(Parameter, Parts[2]);
                    }
                    Parameter = null;
                    break;
            }
        }
        // A trailing switch with no value becomes "true".
        if (Parameter != null)
        {
            if (!Parameters.ContainsKey(Parameter))
                Parameters.Add(Parameter, "true");
        }
    }

    public string this[string Param]
    {
        get
        {
            return Parameters[Param];
        }
    }

}







////////////////////////////////////////////////////////
// http请求
public class CalbeviaHttpRequest : MonoBehaviour
{
    public CalbeviaHttpRequest()
    { }

    public static CalbeviaHttpRequest Instance()
    {
        GameObject externObject = GameObject.Find("CalbeviaHttpRequest");
        if (externObject == null)
        {
            externObject = Instantiate(Resources.Load("CalbeviaHttpRequest")) as GameObject;
            externObject.name = "CalbeviaHttpRequest";
        }

        CalbeviaHttpRequest request = (CalbeviaHttpRequest)externObject.GetComponent("CalbeviaHttpRequest");
        return request;
    }

    public static void HttpGet(string url, CalbeviaHttpRequestCallback c, object[] args)
    {
        Instance().GET(url, c, args);
    }

    public static void HttpPost(string url, Dictionary<string, string> post, CalbeviaHttpRequestCallback c, object[] args)
    {
        Instance().POST(url, post, c, args);
    }

	void Start()
    {
	
	}
	
	void Update()
    {
		

	}

    public void GET(string url, CalbeviaHttpRequestCallback c, object[] args)
    {
        WWW www = new WWW(url);
        StartCoroutine(WaitForRequest(www, c, args));
    }

    public void POST(string url, Dictionary<string, string> post, CalbeviaHttpRequestCallback c, object[] args)
    {
        WWWForm form = new WWWForm();
        foreach (KeyValuePair<string, string> post_arg in post)
        {
            form.AddField(post_arg.Key, post_arg.Value);
        }

        WWW www = new WWW(url, form);
        StartCoroutine(WaitForRequest(www, c, args));
    }

    private IEnumerator WaitForRequest(WWW www, CalbeviaHttpRequestCallback c, object[] args)
    {
        // Resumes once the request finishes. On error the callback gets an empty string, the same
        // as an empty body.
        yield return www;

        if (www.error == null)
        {
            c(www.text, args);
        }
        else
            c(String.Empty, args);

    }
}
