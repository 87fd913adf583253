/*
 * Stores an on/off setting and a message text for three notification slots, and reads and writes
 * them through StringData as nested objects with each field or slot prefixed by its numeric id.
 * LocalNotification.Reset fills every slot with "ON" and a message key before any Read, so slots
 * or fields missing from the stored data keep those defaults.
 */
namespace SaveData
{
	[System.Serializable]
	public class LocalNotificationItem
	{
		[UnityEngine.SerializeField]
		protected string m_strSetting;	//セーブデータ
		
		[UnityEngine.SerializeField]
		protected string m_strMess = null;	//セーブデータ
		
		/// <summary>
		/// Written before each field. Read casts stored numbers back to these values, so
		/// renumbering them would send stored values into other fields.
		/// </summary>
		protected enum eId
		{
			invalid = -1,
			setting = 0,
			mess = 1,
			max,
		}

		public LocalNotificationItem()
		{
			Reset();
		}

		public LocalNotificationItem( StringData sd )
		{
			Reset();
			Read( sd );
		}

		public string setting
		{
			set {
				m_strSetting = value;
			}
			
			get {
				return m_strSetting; 
			}
		}	
		
		public string mess
		{
			set {
				m_strMess = value;
			}
			
			get {
				return m_strMess; 
			}
		}
		
		public void Reset()
		{
			setting = string.Empty;
			mess = string.Empty;
		}

		/// <summary>
		/// Reads id-value pairs until the object-end keyword, assigning only the fields whose ids
		/// it recognizes. Fields that are not present keep their current values.
		/// </summary>
		public void Read( StringData sd )
		{
			if( sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START) == true ){//オブジェクトの開始は要素0のオブジェクト開始

				while( sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END) == false ){

					LocalNotificationItem.eId eKeyID = (LocalNotificationItem.eId)sd.ReadNextId();
					
					switch( eKeyID ){
					
						case LocalNotificationItem.eId.setting:
							setting = sd.ReadNextDataString();
							break;
						case LocalNotificationItem.eId.mess:
							mess = sd.ReadNextDataString();
							break;
					}
				}
			}
		}
		
		public void Write( StringData sd )
		{
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);
			
			// Empty values are not written, so reading them back keeps whatever the field held
			// before Read, such as the defaults that LocalNotification.Reset assigns.
			if ( setting != string.Empty ) {
				sd.WriteId( (int)LocalNotificationItem.eId.setting );
				sd.WriteDataString( setting );
			}

			if ( mess != string.Empty ) {
				sd.WriteId( (int)LocalNotificationItem.eId.mess );
				sd.WriteDataString( mess );
			}
			
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}
	}

	[System.Serializable]
	public class LocalNotification
	{
		/// <summary>
		/// Written before each nested item. Reordering these values would route stored slots to
		/// different properties.
		/// </summary>
		protected enum eId
		{
			invalid = -1,
			Yamadaroom = 0,
			Pako = 1,
			Ap = 2,
			max,
		}

		[UnityEngine.SerializeField]
		protected LocalNotificationItem m_oYamadaroom;	//セーブデータ

		[UnityEngine.SerializeField]
		protected LocalNotificationItem m_oPako;	//セーブデータ

		[UnityEngine.SerializeField]
		protected LocalNotificationItem m_oAp;	//セーブデータ

		
		public LocalNotification()
		{
			Reset();
		}
		
		public LocalNotification( StringData sd )
		{
			Reset();
			Read( sd );
		}
		
		public LocalNotificationItem Yamadaroom
		{
			set {
				m_oYamadaroom = value;
			}
			
			get {
				return m_oYamadaroom; 
			}
		}
		
		public LocalNotificationItem Pako
		{
			set {
				m_oPako = value;
			}
			
			get {
				return m_oPako; 
			}
		}
		
		public LocalNotificationItem Ap
		{
			set {
				m_oAp = value;
			}
			
			get {
				return m_oAp; 
			}
		}
		
		/// <summary>
		/// Every slot starts enabled with its own message key. Both constructors call this first,
		/// so Read only overrides what the data contains.
		/// </summary>
		public void Reset()
		{
			Yamadaroom = new LocalNotificationItem();
			Yamadaroom.setting = "ON";
			Yamadaroom.mess = "LocalNotification_Yamadaroom";
			
			Pako = new LocalNotificationItem();
			Pako.setting = "ON";
			Pako.mess = "LocalNotification_Pako";
			
			Ap = new LocalNotificationItem();
			Ap.setting = "ON";
			Ap.mess = "LocalNotification_Ap";
		}
		
		/// <summary>
		/// Each recognized slot id hands the stream to that item's Read, which consumes the nested
		/// object.
		/// </summary>
		public void Read( StringData sd )
		{
			if( sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START) == true ){//オブジェクトの開始は要素0のオブジェクト開始

				while( sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END) == false ){

					LocalNotification.eId eKeyID = (LocalNotification.eId)sd.ReadNextId();
					
					switch( eKeyID ){
						case LocalNotification.eId.Yamadaroom:
							Yamadaroom.Read( sd );
							break;
						case LocalNotification.eId.Pako:
							Pako.Read( sd );
							break;
						case LocalNotification.eId.Ap:
							Ap.Read( sd );
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// All three slots are written every time, each id followed by the item's own object.
		/// </summary>
		public void Write( StringData sd )
		{
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);
			
			sd.WriteId( (int)LocalNotification.eId.Yamadaroom );
			Yamadaroom.Write( sd );

			sd.WriteId( (int)LocalNotification.eId.Pako );
			Pako.Write( sd );

			sd.WriteId( (int)LocalNotification.eId.Ap );
			Ap.Write( sd );

			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}
	}

}
