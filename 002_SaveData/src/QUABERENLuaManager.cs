/*
 * Wraps one SLua Lua server: it builds the Lua state with a package.path that points at the
 * LuaScripts folder, loads script files into that state, and calls global Lua functions by name.
 * mLua is the shared state that every call goes through. CreateLuaContext runs from the
 * constructor and again from InitLuaContext, and only InitLuaContext sets mbInitialized, so
 * IsInitialized needs both a live instance and that call. ResetAll destroys the scene's
 * LuaSvrGameObject and drops both the state and the static instance. Events are routed through a
 * Lua global named callEvent.
 */
using UnityEngine;
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

public class QUABERENLuaManager{
	//===================================================
	// Singleton
	//===================================================
	protected static QUABERENLuaManager instance;

	protected SLua.LuaSvr mLua;
	/// <summary>
	/// Set only by InitLuaContext and cleared by ResetInit; it does not track whether mLua exists.
	/// </summary>
	protected bool mbInitialized = false;
	
	protected string luaScriptPath = null;

	protected QUABERENLuaManager(){
		CreateLuaContext();
	}

	protected static QUABERENLuaManager GetInstance(){
		return instance;
	}

	public static bool IsInitialized(){
		return (instance != null) && instance.mbInitialized;
	}

	//=======================================================
	// メソッド
	//=======================================================
	public static string LuaToCSharpStringConverter(string inLuaString){
		// Returns its input unchanged, and so does the reverse converter below.
		return inLuaString;
	}

	public static string CSharpToLuaStringConverter(string inCSharpString){
		return inCSharpString;
	}

	//===================================================
	// 初期化やリセット
	//===================================================
	public void ResetInit(){
		mbInitialized = false;
	}

	public void ResetAll(){
		// Unity defers Destroy to the end of the frame, so this object can still be found until
		// then.
		SLua.LuaSvrGameObject lSvr = UnityEngine.Object.FindObjectOfType(typeof(SLua.LuaSvrGameObject)) as SLua.LuaSvrGameObject;
		if( lSvr != null ){
			UnityEngine.Object.Destroy(lSvr.gameObject);
		}
		mLua = null;

		ResetInit();
		// Clearing the static reference makes IsInitialized return false right away.
		instance = null;
	}

	//===================================================
	// Luaコンテキストの管理
	//===================================================
	public SLua.LuaState luaContext{
		get{
			// This is null after ResetAll, so callers must check the result before using the
			// state.
			if( mLua == null ){
				return null;
			}

			return mLua.luaState;
		}
	}
	
	protected void CreateLuaContext() {
		// With this guard, the constructor followed by InitLuaContext keeps one and the same
		// state.
		if( mLua != null ){
			return;
		}

		mLua = new SLua.LuaSvr();
		if( Application.isEditor ){
			luaScriptPath = Application.dataPath + "/StreamingAssets/Contents/LuaScripts/";
		}
		else{
			luaScriptPath = Application.dataPath + "/Raw/Contents/LuaScripts/";
			luaScriptPath = Path.Combine( FileUtility.GetContentsPath(), "LuaScripts/" );
		}
		string packagePath = (string)mLua.luaState [ "package.path" ] + ";" + luaScriptPath + "?.lua";
		mLua.luaState [ "package.path" ] = packagePath;
		
		// This assignment replaces the path built above with the single pattern luaScriptPath
		// joined to ?.lua, so require of foo looks for LuaScripts/foo.lua.
		mLua.luaState [ "package.path" ] = Path.Combine( luaScriptPath, "?.lua" );
		
		// Sets the Lua global LANGUAGE to the string jp for scripts to read.
		mLua.luaState.doString ("LANGUAGE=\"jp\"");
	}

	public void InitLuaContext(){
		CreateLuaContext();

		mbInitialized = true;
	}
	
	public void LoadLuaScript( string inLuaScriptName ){
		// The folder is joined by plain concatenation, so GetContentsPath must end with a
		// separator.
		LoadLuaScript( FileUtility.GetContentsPath() + "LuaScripts/", inLuaScriptName ); 
	}
	
	public bool LoadLuaScript( string inLuaScriptPath, string inLuaScriptName ){
		// A null folder falls back to the path chosen in CreateLuaContext; the name is given
		// without .lua.
		if( inLuaScriptPath == null ){
			inLuaScriptPath = luaScriptPath;
		}

		string cPath = inLuaScriptPath + inLuaScriptName + ".lua";

		string luaData = null;
		try{
			StreamReader sr = new StreamReader( cPath, Encoding.GetEncoding("utf-8") );
			luaData = sr.ReadToEnd();
			sr.Close();
		}
		catch( Exception e ){
			// Read errors are logged and reported as false; errors raised while the script runs
			// are not caught here.
			Debug.LogErrorForSmartBeat( "LoadLuaScript load lua data error:" + e.Message );
			return false;
		}

		// The file runs as one chunk in the shared state, so the globals it defines become
		// callable through CallFunction.
		mLua.luaState.doString(luaData);
		return true;
	}

	public void LoadLuaScriptFromResources( string inLuaScriptName ){
		mLua.luaState.doFile( inLuaScriptName );
	}

	//===================================================
	// Lua関数
	//===================================================
	public object CallFunction( string inFunc ){
		// Returns null when there is no state or no global function with that name.
		if( mLua != null ){
			SLua.LuaFunction call = mLua.luaState.getFunction( inFunc );
			if( call != null ){
				return call.call();
			}
			else{
				return null;
			}
		}
		else{
			return null;	
		}
	}
	
	public object CallFunction( string inFunc, string inArg1 ){
		SLua.LuaFunction call = mLua.luaState.getFunction( inFunc );
		if( call != null ){
			return call.call( inArg1 );
		}
		else{
			return null;
		}
	}

	/// <summary>
	/// From here up to six arguments, the overloads assume that mLua is set and that the function
	/// exists.
	/// </summary>
	public object CallFunction( string inFunc, string inArg1, string inArg2 ){
		SLua.LuaFunction call = mLua.luaState.getFunction( inFunc );
		return call.call( inArg1, inArg2 );
	}

	public object CallFunction( string inFunc, string inArg1, string inArg2, string inArg3 ){
		SLua.LuaFunction call = mLua.luaState.getFunction( inFunc );
		return call.call( inArg1, inArg2, inArg3 );
	}

	public object CallFunction( string inFunc, string inArg1, string inArg2, string inArg3, string inArg4 ){
		SLua.LuaFunction call = mLua.luaState.getFunction( inFunc );
		return call.call( inArg1, inArg2, inArg3, inArg4 );
	}
	
	public object CallFunction( string inFunc, string inArg1, string inArg2, string inArg3, string inArg4, string inArg5 ){
		SLua.LuaFunction call = mLua.luaState.getFunction( inFunc );
		return call.call( inArg1, inArg2, inArg3, inArg4, inArg5 );
	}

	public object CallFunction( string inFunc, string inArg1, string inArg2, string inArg3, string inArg4, string inArg5, string inArg6 ){
		SLua.LuaFunction call = mLua.luaState.getFunction( inFunc );
		return call.call( inArg1, inArg2, inArg3, inArg4, inArg5, inArg6 );
	}

	public object CallFunction( string inFunc, params object[] args ){
		object ret = null;
		if( mLua == null ){
			return ret;
		}

		SLua.LuaFunction call = mLua.luaState.getFunction( inFunc );
		if( call == null ){
			return ret;
		}

		// Spreads the array into a fixed-arity call; eight or more arguments log an error and call
		// nothing.
		if( args.Length == 0 ){
			ret = call.call();
		}
		else if( args.Length == 1 ){
			ret = call.call( args[0] );
		}
		else if( args.Length == 2 ){
			ret = call.call( args[0], args[1] );
		}
		else if( args.Length == 3 ){
			ret = call.call( args[0], args[1], args[2] );
		}
		else if( args.Length == 4 ){
			ret = call.call( args[0], args[1], args[2], args[3] );
		}
		else if( args.Length == 5 ){
			ret = call.call( args[0], args[1], args[2], args[3], args[4] );
		}
		else if( args.Length == 6 ){
			ret = call.call( args[0], args[1], args[2], args[3], args[4], args[5] );
		}
		else if( args.Length == 7 ){ // 7以下で足りているとは思うが一応長い場合も用意してみる。
			ret = call.call( args[0], args[1], args[2], args[3], args[4], args[5], args[6] );
		}
		else{
			Debug.LogError( "arguments is too many." );
		}

		// The Lua result is cast to bool, and a null result gives false; for example, a function
		// that returns true gives true.
		return ret == null ? false : (bool)ret;
	}

	public bool RaiseEvent( string inEvent, params object[] args ){
		if( mLua == null ){
			return false;
		}

		// Every event goes to the Lua global callEvent, with the event name first and then up to
		// five arguments.
		SLua.LuaFunction raiseCall = mLua.luaState.getFunction( "callEvent" );
		object ret = null;
		if( args.Length == 0 ){
			ret = raiseCall.call( inEvent );
		}
		else if( args.Length == 1 ){
			ret = raiseCall.call( inEvent, args[0] );
		}
		else if( args.Length == 2 ){
			ret = raiseCall.call( inEvent, args[0], args[1] );
		}
		else if( args.Length == 3 ){
			ret = raiseCall.call( inEvent, args[0], args[1], args[2] );
		}
		else if( args.Length == 4 ){
			ret = raiseCall.call( inEvent, args[0], args[1], args[2], args[3] );
		}
		else if( args.Length == 5 ){
			ret = raiseCall.call( inEvent, args[0], args[1], args[2], args[3], args[4] );
		}
		else{ // 5個以下で足りてるとは思うが一応
			Debug.LogError( "arguments is too many." );
		}
		
		// Six or more arguments log an error and give false without calling into Lua.
		return ret == null ? false : (bool)ret;
	}	
}
