using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This class has two modes. mFuncArgs holds one call per function name with its parameters merged.
/// mFuncs allows repeated names, each with at most one parameter. After one SetFuncsAndArgs call,
/// only mFuncs is sent.
/// </summary>
public class RpcBatchCaller : RpcCaller {
	// are we using mFuncArgs Or mFuncs?
	public bool mUsingFuncArgs		= false;
	
	// each entry is another func and a Dictionary that holds all of the key,value pairs
	private Dictionary<string, Dictionary<string,string> > mFuncArgs;
	
	// each entry is a Dictionary<string,Dictionary<string, string> > which is a func with one or more func params
	private ArrayList mFuncs;
	
	public RpcBatchCaller() {
		mFuncs = new ArrayList();
		mFuncArgs = new Dictionary<string, Dictionary<string,string> >();
		mContent = new Hashtable();
	}
	
	public override void SetFunction(string functor)
	{
		// Repeating a name reuses its entry instead of throwing.
		if(false == mFuncArgs.ContainsKey(functor))
		{
			mFuncArgs.Add(functor, new Dictionary<string,string>() );
		}
	}
	
	public void AddParameter(string functor, string Key, string Value) {
		
		// Parameters for a function not yet set are dropped; a repeated Key throws.
		if(mFuncArgs.ContainsKey(functor))
		{
			mFuncArgs[functor].Add(Key, Value);
		}
	}
	
	public void SetFuncsAndArgs(string functor, string Key = "", string Value = "")
	{
		mUsingFuncArgs = true;
		
		Dictionary<string, Dictionary<string,string> > newFunc = new Dictionary<string, Dictionary<string,string>>();
		
		Dictionary<string, string> keyValPair = new Dictionary<string, string>();
		
		//must have key/val pair for function to stay stable
		if(Key != string.Empty)
		{
			keyValPair.Add(Key,Value);
		}
		
		newFunc.Add(functor,new Dictionary<string,string>(keyValPair));
		
		mFuncs.Add(newFunc);
	}
	
	protected override string CreateJsonPayload()
	{
		ArrayList funcArray = new ArrayList();
		
		if(false == mUsingFuncArgs)
		{
			// Dictionary order is unspecified, so calls here may not follow registration order;
			// the mFuncs path keeps it.
			foreach( KeyValuePair<string, Dictionary<string,string> > funcPair in mFuncArgs )
			{
				Hashtable call = new Hashtable();
				call["func"] = funcPair.Key;
				call["args"] = new Hashtable( funcPair.Value );
				
				funcArray.Add(call);
			}
		}
		else
		{
			for(int i = 0; i < mFuncs.Count; ++i)
			{
				Dictionary<string, Dictionary<string,string> > dict = (Dictionary<string, Dictionary<string,string> >)mFuncs[i];
			
				foreach( KeyValuePair<string, Dictionary<string,string> > funcPair in dict )
				{
					Hashtable call = new Hashtable();
					call["func"] = funcPair.Key;
					call["args"] = new Hashtable( funcPair.Value );

					funcArray.Add(call);
				}
			}
		}
		
		// funcArray already encodes as a JSON array, so no brackets are added.
		return MiniJSON.JsonEncode(funcArray);
	}
}
