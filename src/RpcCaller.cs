/*
 * Sends remote function calls as a JSON array and polls for the result. Callers set a function and
 * its parameters, call sendRequest to build, sign and start the WWW post, then call Update each
 * frame until it returns true, after which mContent holds the result. Subclasses override
 * SetFunction and CreateJsonPayload to send several calls in one batch. A failed request leaves
 * its error text in mError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

public class RpcCaller {
	
	public delegate Hashtable CustomProcessingHook(string responseText);
	
	protected const string mUrl = "https://runlb.example/run-PC/runapp/v01/post";
	protected const string APPLICATION_ID = "YOUR_APPLICATION_ID";
	protected const string API_KEY = "YOUR_API_KEY";
	protected const string CLIENT_HASH = "YOUR_CLIENT_HASH";
	protected string USER_AGENT = "Unity/SolnoLix/Run/" + Version.bundleVersion + "/" + Application.platform.ToString();

	protected WWW mApiRequest;
	protected CustomProcessingHook mCustomHook;
	
	private string mFunctionName				= string.Empty;

	public Hashtable mContent;
	private Dictionary<string, string> mParameters;
	
	public string mError;
	
	public RpcCaller()
	{
		mParameters					= new Dictionary<string, string>();
		mContent					= new Hashtable();
		
		mError						= null;
	}

	public void SetCustomProcessingHook( CustomProcessingHook _callback)
	{
		mCustomHook 				= _callback;
	}

	public virtual void SetFunction(string functor)
	{
		mFunctionName				= functor;
	}

	/// <summary>
	/// Dictionary.Add throws if the same key is added twice.
	/// </summary>
	public virtual void AddParameter(string Key, string Value) {
		mParameters.Add(Key, Value);
	}

	protected virtual string CreateJsonPayload()
	{
		Hashtable payload = new Hashtable();
		payload["func"] = mFunctionName.ToString();
		payload["args"] = new Hashtable( mParameters );

		// The single call is wrapped in brackets so the payload is a JSON array of func/args
		// objects, the same shape the batch callers produce.
		return "[" + MiniJSON.JsonEncode(payload) + "]";
	}

	/// <summary>
	/// Hashes the client hash, the epoch string and the payload with SHA-256 over their UTF-8
	/// bytes, and returns lowercase hex with two characters per byte (64 in all).
	/// </summary>
	private string _cryptoHash(string epoch, string data)
	{
		//hash the application key with the epoch and the data
		SHA256 sha				= new SHA256Managed();

		var hashBytes 			= sha.ComputeHash(Encoding.UTF8.GetBytes(CLIENT_HASH + epoch + data), 0, 
			                          Encoding.UTF8.GetByteCount(CLIENT_HASH + epoch + data));

		string hashString 		= String.Empty;

		foreach (byte x in hashBytes)
		{
			hashString 			+= String.Format("{0:x2}", x);
		}

		return hashString;
	}

	public void sendRequest() {
		string jsonString			= CreateJsonPayload();

		UTF8Encoding enc 			= new UTF8Encoding();
		byte[] txBuffer			 	= enc.GetBytes(jsonString);

		Hashtable headers			= new Hashtable();
		headers.Add("X-Sollevia-Application-Id", APPLICATION_ID);
		headers.Add("X-Sollevia-REST-API-Key", API_KEY);
		headers.Add("X-Sollevia-PLAYER-Id", Game.profile.GetSolleviaPlayerId().ToString());

		int utcNowAsEpoch			= Utilities.GetUTCNowAsUnixTimestamp();
		int clientGmtOffset			= Game.profile.GetClientServerGmtTimeOffset();
		// The profile's offset is taken off the current timestamp, e.g. 1000 - 30 gives "970", and
		// that exact string is both hashed and sent in the Sent-GMT header.
		string preHashEpoch			= (utcNowAsEpoch-clientGmtOffset).ToString();

		headers.Add("X-Sollevia-Hash", _cryptoHash(preHashEpoch,jsonString) );
		headers.Add("X-Sollevia-Sent-GMT", preHashEpoch );

		headers.Add("Content-Type", "application/json");
		headers.Add("Accept-Charset", "utf-8");
		headers.Add("User-Agent", USER_AGENT);
		// The length is the UTF-8 byte count, which differs from the string length when the
		// payload has multibyte characters.
		headers.Add("Content-Length", txBuffer.Length.ToString());

		Debug.Log("WWW call: " + mUrl);
	
		mApiRequest				= new WWW(mUrl, txBuffer, headers);
	}

	/// <summary>
	/// Returns false while offline, when nothing is pending, while the request runs, on error and
	/// on a non-JSON reply. It returns true only once per request, because the request is cleared
	/// before the response is processed.
	/// </summary>
	public bool Update()
	{
		if(Reachability.IsConnected() == false)
			return false;

		if(null == mApiRequest)
			return false;

		if(mApiRequest.isDone == false)
			return false;
		
		if(false == string.IsNullOrEmpty(mApiRequest.error))
		{
			Debug.Log("WWW exception raised while calling: " + mFunctionName + " at: " + mUrl + 	
						"\nWWW Trace:\n" + mApiRequest.error);
			mError			= mApiRequest.error;
			mApiRequest		= null;
			return false;
		}

		string respText				= mApiRequest.text;
		mApiRequest					= null;
		
		if(null != mCustomHook)
		{
			mContent				= mCustomHook.Invoke(respText);
		}
		else
		{
			// An empty reply counts as success and leaves mContent unchanged.
			if(string.IsNullOrEmpty(respText))
				return true;
			
			ArrayList responses		= MiniJSON.JsonDecode(respText) as ArrayList;
			
			if(null == responses)
			{
				Debug.LogWarning("Received non JSON response: " + respText);
				return false;
			}
			
			// Only the first response is read, and the result sits under "PC" plus the function
			// name, e.g. "PCGetScore" for GetScore. If that key is missing, mContent keeps its old
			// value and true is still returned.
			Hashtable response		= (Hashtable)responses[0];
			
			string searchStr		= "PC" + mFunctionName;
			
			if(response.ContainsKey(searchStr))
			{
				Hashtable functionResponse	= (Hashtable)response[searchStr];

				mContent				= (Hashtable)functionResponse["result"];
			}
		}
		
		return true;
	}
}
