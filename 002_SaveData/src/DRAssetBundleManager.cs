/*
 * Opens Unity AssetBundles from files under the contents folder and keeps each opened bundle in a
 * cache keyed by bundle name, held by one lazily created shared instance, so later requests reuse
 * it. Audio clips, textures and prefabs are pulled out of those bundles. The texture helpers turn
 * an image's file name into the name of a bundle that groups a numbered range of images, and fall
 * back to Resources when the bundle or asset is missing. The scriptable-object bundle has its own
 * folder, and its version string comes from the CRC line of its .manifest file. SpriteStudio
 * prefabs are found through manifest data built by InitSpriteStudioAssetBundleInfo, which must run
 * first, and each bundle gets a reference count so bundles whose count reaches zero can be
 * unloaded.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

public class DRAssetBundleManager
{
	/// <summary>
	/// Bundle file name of the scriptable-object bundle, also used as its cache key.
	/// </summary>
	const string SCRIPTABLE_OBJ_NAME = "scriptableobjects";
	// AssetBundle読み込みに失敗した際のアクション
	System.Action _onLoadErrorAssetBundleFile = null;

	private static DRAssetBundleManager m_oInstance = null;

	/// <summary>
	/// Keyed by bundle name alone, not by full path, so a name already cached is returned even when
	/// Load is asked for it under another base path.
	/// </summary>
	private Dictionary<string, AssetBundle> m_listCachedAssetBundle = new Dictionary<string, AssetBundle>();

	/// <summary>
	/// Creates the shared instance on first call; every caller then shares the same cache and
	/// reference counters.
	/// </summary>
	public static DRAssetBundleManager GetInstance()
	{
		if (m_oInstance == null) 
		{
			m_oInstance = new DRAssetBundleManager();
		}
		
		return m_oInstance;
	}

	/// <summary>
	/// Built on every access from FileUtility.contentsFolder, so it follows any change to that
	/// folder.
	/// </summary>
	private static string BASE_PATH_FOR_ASSET_BUNDLE { get { return FileUtility.contentsFolder + "AssetBundle/"; }}
	private static string BASE_PATH_FOR_SCRIPTABLE_OBJ { get { return BASE_PATH_FOR_ASSET_BUNDLE + "ScriptableObjectBundlesForAndroid/"; } }

	public System.Action onLoadErrorAssetBundleFile { get { return _onLoadErrorAssetBundleFile; } set { _onLoadErrorAssetBundleFile = value; } }

	/// <summary>
	/// Returns the cached bundle when the name is already present. A missing file returns null
	/// without calling the error callback. When dataCheck is true, the whole file is read once
	/// before the bundle is opened.
	/// </summary>
	public AssetBundle Load(string basePath, string bundleName, bool dataCheck = false)
	{
		// キャッシュされていたらそれを返す
		if (m_listCachedAssetBundle.ContainsKey(bundleName)) 
		{
			return m_listCachedAssetBundle[bundleName];
		}

		// まずはファイルがあるかどうか
		string fullPath = basePath + bundleName;
		if (!File.Exists(fullPath)) 
		{
            return null;
		}

        if(dataCheck)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(fullPath);
                if(data == null)
                {
                    // AssetBundle読み込みエラー時の処理
                    if(_onLoadErrorAssetBundleFile != null)
                    {
                        _onLoadErrorAssetBundleFile();
                    }
                    
                    return null;
                }
            }catch(System.Exception e)
            {
                // A read exception stops the load here, so the bundle is never opened and nothing
                // is cached.
                Debug.Log("DRAssetBundleManager Load dataCheck error:" + e.Message + " fullPath:" + fullPath);
                
                // AssetBundle読み込みエラー時の処理
                if(_onLoadErrorAssetBundleFile != null)
                {
                    _onLoadErrorAssetBundleFile();
                }
                
                return null;
            }
        }

		AssetBundle assetBundle = null;
		try 
		{
            assetBundle = AssetBundle.CreateFromFile(fullPath);
			// A null bundle calls the callback but falls through, so the method returns null and
			// caches nothing.
			if(assetBundle == null){
                // AssetBundle読み込みエラー時の処理
                if(_onLoadErrorAssetBundleFile != null)
                {
                    _onLoadErrorAssetBundleFile();
                }
            }
		} 
		catch (System.Exception e)
		{
			// Any exception is logged and reported through the callback, and the method then
			// returns whatever assetBundle holds.
			Debug.LogError("@@@ ASSET BUNDLE EXCEPTION: " + fullPath + " error:" + e.Message);
			if (assetBundle != null) 
			{
                Debug.LogError("DRAssetBundleManager Load Unload");
				assetBundle.Unload(true);
				assetBundle = null;
			}

            // AssetBundle読み込みエラー時の処理
            if(_onLoadErrorAssetBundleFile != null)
            {
                _onLoadErrorAssetBundleFile();
            }
		}

		// キャッシュ
		if (assetBundle != null) 
		{
			// Add cannot meet an existing key here, because a cached name already returned at the
			// top.
			m_listCachedAssetBundle.Add(bundleName, assetBundle);
		}

		return assetBundle;
	}

	/// <summary>
	/// Loads the fixed scriptable-object bundle from its own Android folder and passes dataCheck on
	/// to Load.
	/// </summary>
	public AssetBundle LoadScriptableObject(bool unloadAll = false, bool dataCheck = false)
	{
		return Load(BASE_PATH_FOR_SCRIPTABLE_OBJ, SCRIPTABLE_OBJ_NAME, dataCheck);
	}

	/// <summary>
	/// Does nothing for a name that is not cached. unloadAll goes to AssetBundle.Unload, where true
	/// also destroys objects already loaded from the bundle. Removing the entry makes the next Load
	/// open the file again.
	/// </summary>
	public void Unload(string bundleName, bool unloadAll = false)
	{
		if (m_listCachedAssetBundle.ContainsKey(bundleName)) 
		{
			m_listCachedAssetBundle[bundleName].Unload(unloadAll);
			m_listCachedAssetBundle.Remove(bundleName);
		}
	}

	public void UnlaodScriptableObject(bool unloadAll = false)
	{
		Unload(SCRIPTABLE_OBJ_NAME, unloadAll);
	}

	/// <summary>
	/// True only when both the scriptable-object bundle file and the zip in the caches folder
	/// exist.
	/// </summary>
	public bool IsScriptableObjectExist()
	{
		string filePath = BASE_PATH_FOR_SCRIPTABLE_OBJ + SCRIPTABLE_OBJ_NAME;
		
		string fileName = "ScriptableObjectBundlesForAndroid.zip";
		string cachesPath = FileUtility.cachesFolder + fileName;

		return File.Exists(filePath) && File.Exists(cachesPath);
	}

	/// <summary>
	/// Unloads while enumerating and then swaps in a new dictionary rather than removing keys
	/// inside the loop. The SpriteStudio counters are left as they are, so later Unload calls for
	/// those names find nothing cached and do nothing.
	/// </summary>
	public void UnloadAll(bool unloadAll = false)
	{
		foreach (string key in m_listCachedAssetBundle.Keys)
		{
			m_listCachedAssetBundle[key].Unload(unloadAll); 
		}

		m_listCachedAssetBundle = new Dictionary<string, AssetBundle>();
	}

	/// <summary>
	/// Looks up the clip at "Assets/Resources/&lt;name&gt;.wav" inside the bundle. A missing bundle
	/// returns null without logging. A lookup exception is swallowed and logged the same way as a
	/// missing clip.
	/// </summary>
	public AudioClip LoadAudioClip(string name, string bundleName)
	{
		AudioClip audioClip = null;

		AssetBundle assetBundle = Load(BASE_PATH_FOR_ASSET_BUNDLE, bundleName);
		if (assetBundle != null) 
		{
	
			try
			{
				audioClip = assetBundle.LoadAsset<AudioClip>("Assets/Resources/" + name + ".wav");
			}
			catch (System.Exception) 
			{
			}

			if (audioClip == null) 
			{
				Debug.LogError("@@@ AUDIO CLIP NOT FOUND: " + name + "(" + bundleName + ")");
			}
		}

		return audioClip;
	}

	public void UnloadAudioClip(string name, string bundleName)
	{
	}

	/// <summary>
	/// Unlike LoadAudioClip, this looks the texture up by the bare name with no path prefix or
	/// extension.
	/// </summary>
	public Texture2D LoadTexture2D(string name, string bundleName)
	{
		Texture2D texture = null;
		
		AssetBundle assetBundle = Load(BASE_PATH_FOR_ASSET_BUNDLE, bundleName);
		if (assetBundle != null) 
		{
			try
			{
				texture = assetBundle.LoadAsset(name, typeof(Texture2D)) as Texture2D;
			}
			catch (System.Exception) 
			{
			}
			
			if (texture == null) 
			{
				Debug.LogError("@@@ TEXTURE NOT FOUND: " + name + "(" + bundleName + ")");
			}
		}
		
		return texture;
	}

	public void UnloadTexture2D(string name, string bundleName)
	{
	}

    /// <summary>
    /// Returns the text after the last '/', e.g. "Textures/Armor_7" gives "Armor_7". A path with no
    /// '/' comes back whole.
    /// </summary>
    private string GetFileBody(string filePath)
    {
        string[] splitName = filePath.Split( '/');
        return splitName[splitName.Length - 1];
    }

    /// <summary>
    /// Tries the bundle only when a bundle name was worked out. It then falls back to Resources
    /// with the full filePath, so a null bundle name goes straight to Resources.
    /// </summary>
    private Texture2D LoadTexture2DWithResources(string filePath, string name, string abName ) 
    {
        
        Texture2D texture = null;
        
       
        if(!string.IsNullOrEmpty(abName)){
            texture = LoadTexture2D(name, abName);
        }

        if (texture == null) {
            texture = Resources.Load(filePath, typeof(Texture2D)) as Texture2D;
           
        }
        
        return texture;
        
    }
    
    /// <summary>
    /// Any "DungeonDetailsBg" name defaults to img_bg_normal. For a Y or Event name, the number
    /// before the first underscore is rounded down to a multiple of 5 to pick a five-image bundle.
    /// For example, "DungeonDetailsBgY12_a" cuts to "12_a", then to "12", which gives 10..14 and
    /// "img_bg_yama10_14". Without an underscore or a number, the default stays.
    /// </summary>
    public Texture2D LoadTexture2DAsDungeonDetailsBg(string filePath)
    {
        string abName = null;
        string name = GetFileBody(filePath);
        if(name.StartsWith("DungeonDetailsBg")){
            abName = "img_bg_normal";
            if(name.StartsWith("DungeonDetailsBgY")){
                // 17 is the length of "DungeonDetailsBgY", so only the text after the prefix
                // remains.
                string after = name.Substring(17);
                int index = after.IndexOf("_");
                if(index >= 0){
                    after = after.Substring(0, index);
                    int no;
                    if(int.TryParse(after, out no)){
                        int startNo = 5 * (no / 5);
                        int endNo = startNo + 4;
                        abName = string.Format("img_bg_yama{0:D2}_{1:D2}", startNo, endNo);
                    }
                }
            }else if(name.StartsWith("DungeonDetailsBgEvent")){
                // 21 is the length of "DungeonDetailsBgEvent".
                string after = name.Substring(21);
                int index = after.IndexOf("_");
                if(index >= 0){
                    after = after.Substring(0, index);
                    int no;
                    if(int.TryParse(after, out no)){
                        int startNo = 5 * (no / 5);
                        int endNo = startNo + 4;
                        abName = string.Format("img_bg_event{0:D2}_{1:D2}", startNo, endNo);
                    }
                }
            }
        }
        
        return LoadTexture2DWithResources(filePath, name, abName);
    }
    
    /// <summary>
    /// For any language other than empty or "JP", first tries "&lt;filePath&gt;-&lt;lang&gt;",
    /// bundle first and then Resources, and returns that texture if one is found. Otherwise it
    /// loads the plain path. The suffix ends up after the number, so "DungeonDetailsBgY12_a-EN"
    /// still maps to the yama10_14 bundle.
    /// </summary>
    public Texture2D LoadLocalizedTexture2DAsDungeonDetailsBg(string filePath)
    {
        string lang = LangInfo.Lang;
        if(!string.IsNullOrEmpty(lang) && lang != "JP"){
            System.String localizedPath = System.String.Format("{0}-{1}", filePath, lang);
            Texture2D localizedTexture = LoadTexture2DAsDungeonDetailsBg(System.String.Format("{0}-{1}", filePath, lang));
            Debug.Log("DRAssetBundleManager LoadLocalizedTexture2DAsDungeonDetailsBg filePath:" + localizedPath + " (localizedTexture != null):" + (localizedTexture != null));
            if(localizedTexture != null){
                return localizedTexture;
            }
        }
        
        return LoadTexture2DAsDungeonDetailsBg(filePath);
    }
    
    /// <summary>
    /// Groups armor images in blocks of 50, e.g. "Armor_73" gives 50 and "img_armor50_99". A
    /// non-numeric body, including one with a further underscore, leaves no at 0 and picks
    /// img_armor00_49. D2 is only a minimum width, so 100 gives "img_armor100_149".
    /// </summary>
    public Texture2D LoadTexture2DAsArmor(string filePath)
    {
        string abName = null;
        string name = GetFileBody(filePath);
        if(name.StartsWith("Armor_")){
            int no = 0;
            string body = name.Substring(6);
            if(int.TryParse(body, out no)){
                no = 50 * (no / 50);
            }
            int no2 = no+49;
            abName = string.Format("img_armor{0:D2}_{1:D2}", no, no2);
        }
        return LoadTexture2DWithResources(filePath, name, abName);
    }
    
    /// <summary>
    /// Same 50-image grouping as armor, e.g. "Helmet_120" gives "img_helmet100_149".
    /// </summary>
    public Texture2D LoadTexture2DAsHelmet(string filePath)
    {
        string abName = null;
        string name = GetFileBody(filePath);
        if(name.StartsWith("Helmet_")){
            int no = 0;
            string body = name.Substring(7);
            if(int.TryParse(body, out no)){
                no = 50 * (no / 50);
            }
            int no2 = no+49;
            abName = string.Format("img_helmet{0:D2}_{1:D2}", no, no2);
        }
        return LoadTexture2DWithResources(filePath, name, abName);
    }
    
    /// <summary>
    /// Same 50-image grouping, e.g. "Shield_5" gives "img_shield00_49".
    /// </summary>
    public Texture2D LoadTexture2DAsShield(string filePath)
    {
        string abName = null;
        string name = GetFileBody(filePath);
        if(name.StartsWith("Shield_")){
            int no = 0;
            string body = name.Substring(7);
            if(int.TryParse(body, out no)){
                no = 50 * (no / 50);
            }
            int no2 = no+49;
            abName = string.Format("img_shield{0:D2}_{1:D2}", no, no2);
        }
        return LoadTexture2DWithResources(filePath, name, abName);
    }
    
    /// <summary>
    /// Weapons are grouped in blocks of 25, and anything after the first underscore in the body is
    /// dropped. For example, "Wepon_37_b" gives "37", then 25, then "img_weapon25_49". The prefixes
    /// are matched exactly as spelled here.
    /// </summary>
    public Texture2D LoadTexture2DAsWeapon(string filePath)
    {
        string abName = null;
        string name = GetFileBody(filePath);
        if(name.StartsWith("Wepon_")){
            int no = 0;
            string body = name.Substring(6);
            int index = body.IndexOf("_");
            if(index >= 0){
                body = body.Substring(0, index);
            }
            if(int.TryParse(body, out no)){
                no = 25 * (no / 25);
            }
            int no2 = no+24;
            abName = string.Format("img_weapon{0:D2}_{1:D2}", no, no2);
        }else if(name.StartsWith("BigWepon_")){
            int no = 0;
            string body = name.Substring(9);
            int index = body.IndexOf("_");
            if(index >= 0){
                body = body.Substring(0, index);
            }
            if(int.TryParse(body, out no)){
                no = 25 * (no / 25);
            }
            int no2 = no+24;
            abName = string.Format("img_bigweapon{0:D2}_{1:D2}", no, no2);
        }
       
        return LoadTexture2DWithResources(filePath, name, abName);
    }

	/// <summary>
	/// Takes the first line of "&lt;bundle&gt;.manifest" that contains "CRC:", removes the label
	/// and all spaces, keeps the last six characters, and left-pads with zeros. For example, "CRC:
	/// 1234567890" gives "567890" and "CRC: 42" gives "000042". A missing file, a read error or no
	/// CRC line leaves the default, which gives "000000".
	/// </summary>
	public string GetManifestCRC (string basePath, string bundleName)
	{
		string crcString = "000000000";
		string fullPath = basePath + bundleName + ".manifest";
		if (File.Exists (fullPath)) {

			try {

				string output = File.OpenText (fullPath).ReadToEnd ();
				output = output.Replace ("\r", string.Empty);
				string[] lines = output.Split ('\n');

				int lines_count = lines.Length;
				for (int i = 0; i < lines_count; i++) {

					if (lines [i].Contains ("CRC:")) {
						string tmpCrcString = lines [i].Replace ("CRC:", string.Empty);
						crcString = tmpCrcString.Replace (" ", string.Empty);
						break;
					}
				}

			} catch (System.Exception) {
				Debug.LogError ("@@@ MANIFEST CRC EXCEPTION: " + fullPath);
			}
		}

		string cutString = string.Empty;
		int cutStringCount = 6;

		if (crcString.Length <= cutStringCount) {
			cutString = crcString;
		} else {

			cutString = crcString.Substring (crcString.Length - cutStringCount, cutStringCount);
		}

		while (cutString.Length < cutStringCount) {
			cutString = "0" + cutString;
		}

		return cutString;
	}

	/// <summary>
	/// The scriptable-object version is the six-character CRC tail of its manifest, so it changes
	/// whenever that CRC changes.
	/// </summary>
	public string GetScriptableObjectVersion()
	{
		string filePath = BASE_PATH_FOR_SCRIPTABLE_OBJ;
        return GetManifestCRC(filePath, SCRIPTABLE_OBJ_NAME);
	}
    
    // SpriteStudioAssetBundleInfoリスト
    private Dictionary<string, SpriteStudioAssetBundleInfo> m_oDictSpriteStudioAssetBundleInfo = new Dictionary<string, SpriteStudioAssetBundleInfo>();
    // ReferenceCounterリスト
    private Dictionary<string, int> m_nDictSpriteStudioReferenceCounter = new Dictionary<string, int>();
    
    // アセットバンドル生成し、SpriteStudioが含まれるアセットバンドルInfo情報を生成
    public void InitSpriteStudioAssetBundleInfo()
    {
        // The counters are cleared too, so bundles still cached after a re-init lose their counts
        // and are no longer unloaded by UnloadNonReferenceSpriteStudioObject.
        m_oDictSpriteStudioAssetBundleInfo.Clear();
        m_nDictSpriteStudioReferenceCounter.Clear();
        
        string path = FileUtility.contentsFolder + "AssetBundle/";
        string[] bundleMainifestNameList = System.IO.Directory.GetFiles(path, "*.manifest",System.IO.SearchOption.AllDirectories);
        foreach(string bundleManifestPath in bundleMainifestNameList){
            // The name is the manifest path relative to the AssetBundle folder, with ".manifest"
            // removed. A manifest in a subfolder keeps its folder prefix and so fails the
            // "spritestudio_" check below.
            string bundleName = bundleManifestPath.Replace(path, string.Empty).Replace(".manifest", string.Empty);
            if(bundleName.StartsWith("spritestudio_")){
                m_oDictSpriteStudioAssetBundleInfo.Add(bundleName, new SpriteStudioAssetBundleInfo(bundleManifestPath));
            }
        }
    }
    
    // SpriteStudioPrefabを取得
    public GameObject LoadSpriteStudioObject(string filePath, string referenceInfo)
    {
        // Finds the bundle whose manifest lists "<filePath>.prefab" and loads the prefab from it.
        // The bundle's counter is added at 1 or raised by one whenever LoadAsset returns without
        // throwing. If that fails, it tries FileUtility.LoadResource(filePath), and as a last
        // resort it returns the BugSlime1 placeholder prefab.
        GameObject go = null;
        string bundleName = this.GetAssetBundleNameContainsSpriteStudioObject(filePath);
        if(!string.IsNullOrEmpty(bundleName)){
            AssetBundle bundle = Load(BASE_PATH_FOR_ASSET_BUNDLE, bundleName);
            if (bundle != null) {
                try{
                    go = bundle.LoadAsset<GameObject>("Assets/Resources/" + filePath + ".prefab");
                    if(!m_nDictSpriteStudioReferenceCounter.ContainsKey(bundleName)){
                        m_nDictSpriteStudioReferenceCounter.Add(bundleName, 1);
                    }else{
                        ++m_nDictSpriteStudioReferenceCounter[bundleName];
                    }
                }catch(System.Exception){
                    Debug.LogError("DRAssetBundleManager LoadSpriteStudioObject pref not exist. " + "assetBundleName:" + bundleName + " filePath:" + filePath);
                }
            }else{
                Debug.LogError("DRAssetBundleManager LoadSpriteStudioObject bundle is null. " + "assetBundleName:" + bundleName + " filePath:" + filePath);
            }
        }
        
        // アセットバンドルから読み込み失敗した場合は、ローカルから読み込み
        if (go == null) {
            go = FileUtility.LoadResource(filePath) as GameObject;
        }
        
        // リソースからの読み込みにも失敗した場合は「BugSlime1」を返す
        if(go == null){
            go = FileUtility.LoadResource("SpriteStudioFiles/Prefab/BugSlime1") as GameObject;
            Debug.LogError("DRAssetBundleManager LoadSpriteStudioObject local pref not exist. " + "assetBundleName:" + bundleName + " filePath:" + filePath);
        }
        
        return go;
    }
    
    // SpriteStudioPrefabの参照カウンタを増加
    public void AddingSpriteStudioReferenceCounter(string filePath, string referenceInfo)
    {
        string bundleName = this.GetAssetBundleNameContainsSpriteStudioObject(filePath);
        if(!string.IsNullOrEmpty(bundleName) && m_nDictSpriteStudioReferenceCounter.ContainsKey(bundleName)){
            ++m_nDictSpriteStudioReferenceCounter[bundleName];
        }else if(!string.IsNullOrEmpty(bundleName) && !m_nDictSpriteStudioReferenceCounter.ContainsKey(bundleName)){
            Debug.LogError("DRAssetBundleManager AddingSpriteStudioReferenceCounter !ContainsKey " + "assetBundleName:" + bundleName + " filePath:" + filePath);
        }
    }
    
    // SpriteStudioPrefabの参照カウンタを減少
    public void SubtractionSpriteStudioReferenceCounter(string filePath, string referenceInfo)
    {
        string bundleName = this.GetAssetBundleNameContainsSpriteStudioObject(filePath);
        if(!string.IsNullOrEmpty(bundleName) && m_nDictSpriteStudioReferenceCounter.ContainsKey(bundleName) && m_nDictSpriteStudioReferenceCounter[bundleName] > 0){
            --m_nDictSpriteStudioReferenceCounter[bundleName];
        }
    }
    
    // 参照カウンタが0以下のアセットバンドルをアンロード
    public void UnloadNonReferenceSpriteStudioObject()
    {
        if(m_nDictSpriteStudioReferenceCounter != null && m_nDictSpriteStudioReferenceCounter.Count > 0){
            // The keys are copied into an array first because entries are removed during the loop,
            // and removing while enumerating the dictionary itself would throw.
            string[] keys = new string[m_nDictSpriteStudioReferenceCounter.Count];
            m_nDictSpriteStudioReferenceCounter.Keys.CopyTo(keys, 0);
            foreach(string key in keys){
                // Only bundles at exactly zero are unloaded, with true, which also destroys
                // objects loaded from them. Their counter is removed, so the next load starts
                // again at 1.
                if(m_nDictSpriteStudioReferenceCounter[key] == 0){
                    Unload(key, true);
                    m_nDictSpriteStudioReferenceCounter.Remove(key);
                }
            }
        }
    }
    
    // 指定された(.../xxx)ファイルが含まれるアセットバンドル名を返す
    private string GetAssetBundleNameContainsSpriteStudioObject(string filePath)
    {
        // Scans every info in dictionary order and returns the first bundle whose asset list holds
        // the prefab. filePath is relative to Resources with no extension, e.g.
        // "SpriteStudioFiles/Prefab/BugSlime1". The match ignores case.
        if(m_oDictSpriteStudioAssetBundleInfo != null && m_oDictSpriteStudioAssetBundleInfo.Count > 0){
            foreach(string key in m_oDictSpriteStudioAssetBundleInfo.Keys){
                SpriteStudioAssetBundleInfo info = m_oDictSpriteStudioAssetBundleInfo[key];
                if(info.ContainsFile(filePath + ".prefab")){
                    return key;
                }
            }
        }
        return null;
    }
}

/// <summary>
/// Builds per-bundle lists from the text of one bundle manifest: the asset paths it holds and the
/// names of the bundles it depends on.
/// </summary>
public class SpriteStudioAssetBundleInfo
{
    private List<string> _spriteStudioNameList = new List<string>();
    private List<string> _dependenciesAssetBundleNameList = new List<string>();

    public SpriteStudioAssetBundleInfo(string path)
    {
        string output = null;
        if (File.Exists (path)) 
        {
            try 
            {
                output = File.OpenText (path).ReadToEnd ();
                output = output.Replace ("\r", string.Empty);
            } 
            catch (System.Exception) 
            {
                Debug.LogError("SpriteStudioAssetBundleInfo load file error:" + path);
            }
        }

        // A missing or unreadable file leaves both lists empty, so ContainsFile is then always
        // false.
        if(!string.IsNullOrEmpty(output)){
            string type = "None";
            string[] lines = output.Split ('\n');
            // Each header line switches the list that the following lines go to. Lines before the
            // first header are skipped.
            foreach(string line in lines){
                if(line.StartsWith("Assets:")){
                    type = "Assets";
                }else if(line.StartsWith("Dependencies:")){
                    type = "Dependencies";
                }else{
                    switch(type){
                    case "Assets":
                        // Removes the "- Assets/Resources/" prefix and lowercases the rest, e.g.
                        // "- Assets/Resources/SpriteStudioFiles/Prefab/Foo.prefab" gives
                        // "spritestudiofiles/prefab/foo.prefab".
                        _spriteStudioNameList.Add(line.Replace("- Assets/Resources/", string.Empty).ToLower());
                        break;
                    case "Dependencies":{
                            string[] splitName = line.Split('/');
                            // Keeps only the text after the last '/', the dependency's bundle file
                            // name.
                            _dependenciesAssetBundleNameList.Add((splitName[splitName.Length - 1]));
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the list itself, so changes made by a caller show up in this object.
    /// </summary>
    public List<string> dependenciesAssetBundleNameList
    {
        get
        {
            return _dependenciesAssetBundleNameList;
        }
    }

    /// <summary>
    /// Lowercases the query to match the lowercased stored names, so the check ignores case. The
    /// path must include the ".prefab" extension and no "Assets/Resources/" prefix.
    /// </summary>
    public bool ContainsFile(string filePath)
    {
        return _spriteStudioNameList.Contains(filePath.ToLower());
    }
}
