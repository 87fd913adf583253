/*
 * Keeps a time-ordered list of item log cells, each holding a key, a count and a creation time in
 * Unix seconds. Alongside it, a StringBuilder caches the cells' serialized text, so Write can emit
 * it without encoding every cell again. Cells enter through AddCell or Read. Before emitting the
 * cached text between object markers, Write drops entries from the front of the list that are too
 * old or too many. CreateCellArrayWithJsonString merges the log with purchase records from JSON
 * into one newest-first array, and ConvertCellToLine turns such an array into dated, grouped
 * display lines.
 */
namespace SaveData
{ 
	[System.Serializable]
	public class ItemLog
	{
		[UnityEngine.SerializeField]
		protected System.Collections.Generic.List<ItemLogCell> m_oListCell = null;	//セーブデータ
	
		/// <summary>
		/// Serialized text of the cells, kept in step with m_oListCell by AddCell, ConvReserve and
		/// MakeWriteData rather than rebuilt on every Write.
		/// </summary>
		protected System.Text.StringBuilder m_oStrBuilder = null;
		
		public ItemLog()
		{
			Reset();
		}

		public ItemLog( StringData sd )
		{
			Read( sd );
		}

		public System.Collections.Generic.List<ItemLogCell> listCell
		{
			get {
				return m_oListCell;
			}
		}
		
		public void Reset()
		{		
			m_oListCell = new System.Collections.Generic.List<ItemLogCell>();
			m_oStrBuilder = new System.Text.StringBuilder();
		}

		/// <summary>
		/// Keys that UserItem does not register and zero amounts are ignored. A cell whose key is a
		/// reserve key still goes into the list, but stays out of the cached text until ConvReserve
		/// converts its key.
		/// </summary>
		public void AddCell( string key,int val )
		{
			if ( UserItem.CheckRegistKey(key) == false || val == 0 ) {
				return ;
			}

			ItemLogCell cell = new ItemLogCell();

			cell.m_strKey = key;
			cell.m_nVal = val;
			cell.m_nCreateDateSec = LocaleTimeInfo.ConvDateTimeToUnixTimeSec(System.DateTime.Now);
			m_oListCell.Add( cell );
			
			if ( UserItem.CheckReserveKey(key) == false ) {
				cell.AppendData( m_oStrBuilder );
			}
		}

		/// <summary>
		/// Converts every reserve key still in the list and appends only those cells to the cached
		/// text, since AddCell held them back.
		/// </summary>
		public void ConvReserve()
		{
			foreach ( ItemLogCell cell in m_oListCell ) {
				if ( UserItem.CheckReserveKey(cell.m_strKey) == true ) {
					cell.m_strKey = UserItem.ConvReserveKey( cell.m_strKey );
					cell.AppendData( m_oStrBuilder );
				}
			}
		}

		/// <summary>
		/// Replaces the list with the cells found in sd. Data with no object-start keyword (version
		/// 0) leaves the list empty. Each cell is read as encoded key, int value and long seconds,
		/// and then the cached text is rebuilt from the new list.
		/// </summary>
		public void Read( StringData sd )
		{
			m_oListCell = new System.Collections.Generic.List<ItemLogCell>();

			//バージョン0の場合キーワードはない
			if( sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_START) == true ){//オブジェクトの開始は要素0のオブジェクト開始

				while( sd.CheckNextKeyWord(StringData.eKeyWord.OBJECT_END) == false ){

					ItemLogCell cell = new ItemLogCell();

					cell.m_strKey = ItemLogCell.DecodeKey( sd.ReadNextDataString() );
					cell.m_nVal = sd.ReadNextDataInt();
					cell.m_nCreateDateSec = sd.ReadNextDataLong();

					m_oListCell.Add( cell );
				}
			}
			
			MakeWriteData();
		}
		
		/// <summary>
		/// The retention window and maximum count come from master data, chosen by device class. If
		/// either is missing or zero, both fall back to built-in values.
		/// </summary>
		public void Write( StringData sd )
		{
			//外部設定
			long dataTimeSec = 0;
			int dataMax = 0;

			DRMasterData drmd = DRMasterManager.GetInstance().GetMasterData();
			
			if ( drmd != null ) {
				if ( Utility.IsLowSpecDevice() == true ) {
					dataTimeSec = drmd.itemUseLogTimeSecLow;
					dataMax     = drmd.itemUseLogMaxLow;
				}
				else {
					dataTimeSec = drmd.itemUseLogTimeSec;
					dataMax     = drmd.itemUseLogMax;
				}
			}

			if ( dataTimeSec == 0 || dataMax == 0 ) {
				if ( Utility.IsLowSpecDevice() == true ) {
					// Low-spec devices get 15 days in seconds (1,296,000) and 10,000 cells, while
					// the else branch uses 30 days (2,592,000) and 20,000 cells.
					dataTimeSec = 60 * 60 * 24 * 15;
					dataMax = 10000;
				}
				else {
					dataTimeSec = 60 * 60 * 24 * 30;
					dataMax = 20000;
				}
			}


			// Trimming has to happen before the cached text is emitted, so that dropped cells are
			// not written.
			FixWriteData( dataTimeSec, dataMax );
			
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_START);
			sd.Append( m_oStrBuilder.ToString() );
			sd.WriteKeyWord(StringData.eKeyWord.OBJECT_END);
		}
		
		protected void MakeWriteData()
		{
			m_oStrBuilder = new System.Text.StringBuilder();
			
			foreach ( ItemLogCell cell in m_oListCell ) {
				cell.AppendData( m_oStrBuilder );
			}
		}
		
		/// <summary>
		/// Removes from the front of the list whichever is larger: the run of leading cells older
		/// than rangeSec, or the overflow beyond max. For example, with 25,000 cells, max 20,000
		/// and 3,000 leading cells past the window, cnt1 is 3,000, cnt2 is 5,000, and 5,000 cells
		/// are removed. When nothing is old and nothing overflows, the list and the text are left
		/// untouched.
		/// </summary>
		protected void FixWriteData( long rangeSec, int max )
		{
			long nowDate = LocaleTimeInfo.ConvDateTimeToUnixTimeSec( System.DateTime.Now );

			//古いいログを検索
			int cnt1 = 0;

			foreach( ItemLogCell cell in m_oListCell ) {

				long setB = nowDate - cell.m_nCreateDateSec;
				if ( setB < rangeSec ) {
					// The scan stops at the first cell still inside the window, so only a leading
					// run of old cells is counted.
					break;
				}

				cnt1++;
			}
			
			//はみ出してるログを検索
			int cnt2 = m_oListCell.Count - max;
			
			//大きい方を消すべきログと判定
			int cnt3 = cnt2;
			
			if ( cnt3 < cnt1 ) {
				cnt3 = cnt1;
			}
			
			//ログを消した場合、データを作り直す
			if ( cnt3 > 0 ) {
				
				//消す
				for ( ; cnt3 > 0 ; cnt3-- ) {
					m_oListCell.RemoveAt( 0 );
				}
				
				//再生成
				MakeWriteData();
			}
		}
		
		/// <summary>
		/// Parses jsonstring as an array of objects with key, value and createDate fields, merges
		/// them with the local cells, and returns them all sorted newest first. The out values
		/// report the JSON entry count and string length, and the local cell count and cached-text
		/// length.
		/// </summary>
		public ItemLogCell[] CreateCellArrayWithJsonString( string jsonstring, out int countIAP, out int totalSizeIAP, out int countGame, out int totalSizeGame )
		{
			//課金データをパース
			LitJson.JsonData obj = LitJson.JsonMapper.ToObject( jsonstring );
			var purchases = new ItemLogCell[obj.Count];
			
			for ( int i = 0; i < obj.Count; i++ )
			{
				LitJson.JsonData purchase = obj[i];
				var cell = new ItemLogCell();
				cell.m_strKey = purchase["key"].ToString();
				cell.m_nVal = int.Parse( purchase["value"].ToString() );
				var date = long.Parse(purchase["createDate"].ToString());
				// For example, 1,500,000,000,123 ms becomes 1,500,000,000 s, with the remainder
				// truncated.
				date /= 1000;	// セーブデータとミリ秒単位が異なるので差を埋める.
				cell.m_nCreateDateSec = date;
				purchases[i] = cell;
			}
			
			// 同じ配列つなげる.
			int total = purchases.Length + this.m_oListCell.Count;
			ItemLogCell[] cells = new ItemLogCell[total];

			int count = 0;
			// Both sources are copied in reverse order, purchases first, and each copy is flagged
			// by where it came from.
			for ( int i = purchases.Length - 1; i >= 0; --i )
			{
				cells[count] = purchases[i];
				cells[count].m_bInAppPurchasedItem = true;
				++count;
			}
			
			for ( int i = m_oListCell.Count - 1; i >= 0; --i )
			{
				cells[count] = m_oListCell[i];
				cells[count].m_bInAppPurchasedItem = false;
				++count;
			}

			// 降順にソーイング(あとでPaginationするかもだから効率とかはきいいつけない)
			for ( int i = 0; i < total -1 ; ++i )
			{
				int maxi = i;
				for ( int j = i + 1; j < total; ++j )
				{
					if ( cells[maxi].m_nCreateDateSec < cells[j].m_nCreateDateSec )
					{
						maxi = j;
					}
				}
				
				if ( maxi != i )
				{
					ItemLogCell tmp = cells[maxi];
					cells[maxi] = cells[i];
					cells[i] = tmp;
				}
				cells[maxi].m_bValid = true;
			}

			countIAP = obj.Count;
			totalSizeIAP = jsonstring.Length;
			countGame = this.m_oListCell.Count;
			totalSizeGame = this.m_oStrBuilder.Length;

			return cells;
			
		}

		/// <summary>
		/// Expects cells newest first. Emits a year line whenever the year changes, a header line
		/// whenever the date string, log type or detail changes, and an indented item line for each
		/// cell that has a name.
		/// </summary>
		public ItemLogLine[] ConvertCellToLine( ItemLogCell[] cells )
		{
			System.Collections.Generic.List<ItemLogLine> lines = new System.Collections.Generic.List<ItemLogLine>();
			ItemLogLine line;
			
			//生成用変数
			string dateAppendTime      = string.Empty;
			string typeAppendTime      = string.Empty;
			string date2AppendTime     = string.Empty;
			string type2AppendTime     = string.Empty;
			string itemAppendTime      = string.Empty;
			string line_cell_key_date  = string.Empty;
			
			bool typeSign2AppendTime = false;
			
			for( int num = 0 ; num < cells.Length ; num++ ){
				
				ItemLogCell cell = cells[ num ];

				// A key is expected in the form id|type|detail. With fewer than three parts, all
				// three stay empty and the item name remains the unknown text.
				string[] keys = cell.m_strKey.Split( new string[] { "|" }, System.StringSplitOptions.None );

				string id = string.Empty;
				string type = string.Empty;
				string date2 = string.Empty;

				if ( keys.Length >= 3 ) {
					id    = keys[ 0 ];
					type  = keys[ 1 ];
					date2 = keys[ 2 ];
				}

				
				//アイテム名
				itemAppendTime = LocalizedStringManager.GetInstance().getLocalizedString( "ItemHistory_Unknown", true );
				// Information entries show the id text itself and drop the detail.
				if ( type == UserItem.eLogType.I.ToString() ) {
					date2 = string.Empty;
					itemAppendTime = id;
				}
				else if ( string.IsNullOrEmpty(id) == false ) {

					//課金アイテム
					if ( id.IndexOf('.') >= 0 ) {
						ShopItemData sid = ShopItemMasterManager.GetInstance().GetMasterDataFromProductId( id );

						if ( sid != null ) {
							itemAppendTime = sid.GetLocalizedName();
						}
						else {
							itemAppendTime = id;
						}
					}
					//ゴールド
					else if ( id == "G" ) {
						itemAppendTime = LocalizedStringManager.GetInstance().getLocalizedString( "ItemHistory_Gold", true );
					}
					//マスターデータ
					else {
						EquipmentsMasterData emd = EquipmentsMasterManager.GetInstance().GetMasterData( id );

						if ( emd != null ) {
							itemAppendTime = emd.name;
						}
						else {
							ItemMasterData imd = ItemMasterManager.GetInstance().GetMasterData( id );

							if ( imd != null ) {
								itemAppendTime = imd.name;
							}
							else {
								itemAppendTime = id;
							}
						}
					}
				}
				
				//2つ以上持ってたら数を付加
				if ( cell.m_nVal > 1 ) {
					// For example, value 3 gives "Name x3", while values of 1 or less show the
					// name alone.
					itemAppendTime = itemAppendTime + " x" + cell.m_nVal.ToString();
				}


				string dateStr = LocaleTimeInfo.GetUnixTimeStampForItemLog( cell.m_nCreateDateSec );

				//data文字列変わったので一新
				if ( dateStr != date2AppendTime ) {
					type2AppendTime = string.Empty;
					line_cell_key_date = string.Empty;
				}

				//理由が変わったら表示
				if ( string.IsNullOrEmpty(type) == false && type != type2AppendTime ) {
					if ( type == UserItem.eLogType.G.ToString() ) {
						typeAppendTime = LocalizedStringManager.GetInstance().getLocalizedString( "ItemHistory_TypeGet", true );
						typeSign2AppendTime = true;
					}
					else if ( type == UserItem.eLogType.L.ToString() ) {
						typeAppendTime = LocalizedStringManager.GetInstance().getLocalizedString( "ItemHistory_TypeLost", true );
						typeSign2AppendTime = false;
					}
					else if ( type == UserItem.eLogType.E.ToString() ){
						typeAppendTime = LocalizedStringManager.GetInstance().getLocalizedString( "ItemHistory_TypeEnhance", true );
						typeSign2AppendTime = true;
					}
					else if ( type == UserItem.eLogType.I.ToString() ){
						typeAppendTime = LocalizedStringManager.GetInstance().getLocalizedString( "ItemHistory_TypeInformation", true );
						typeAppendTime = typeAppendTime + " " + itemAppendTime;
						//データ文字列に、提供主を記載するので、アイテム名は書かない
						itemAppendTime = string.Empty;
						typeSign2AppendTime = false;
					}
					else {
						typeAppendTime = LocalizedStringManager.GetInstance().getLocalizedString( "ItemHistory_TypeUnknown", true );
						typeSign2AppendTime = false;
					}
						
					type2AppendTime = type;
					date2AppendTime = string.Empty;
				}
				
				//詳細が(ゲット or ロスト or エンチャント or スクラッチ argではない)　＋　変わったら表示
				if ( string.IsNullOrEmpty(date2) == false && date2 != line_cell_key_date ) {
					line_cell_key_date = date2;
					date2AppendTime = string.Empty;
				}
				
				//文字列一新
				if ( dateStr != date2AppendTime ) {
					int n = dateStr.IndexOf(' ');
					string y = dateStr.Substring( 0, n );
					string md = dateStr.Substring( n +1 );

					string type3AppendTime = UserItem.FormatLogFromForDisp( date2 );

					if ( type == UserItem.eLogType.I.ToString() ) {
						type3AppendTime = string.Empty;
						md = string.Empty;
					}
					
					// Emitted once per run of cells sharing a year, so a change of year always
					// comes before that year's headers.
					if ( y != dateAppendTime ) {

						//年が変わったら表示
						line = new ItemLogLine( y, true, false, false );
						lines.Add( line );

						dateAppendTime = y;
					}

					string str = " " + md + " " + typeAppendTime + " " + type3AppendTime;

					line = new ItemLogLine( str, true, false, false );
					lines.Add( line );
				
					// Remembering dateStr suppresses further headers until the date, type or
					// detail changes.
					date2AppendTime = dateStr;
				}
				
				// Cells whose name text is empty, such as information entries, produce no item
				// line.
				if ( string.IsNullOrEmpty(itemAppendTime) == false ) {
					line = new ItemLogLine( "  " + itemAppendTime, false, typeSign2AppendTime, cell.m_bInAppPurchasedItem);
					lines.Add( line );
				}
			}
			
			return lines.ToArray();
		}

		public static void DumpLog( ItemLogLine[] lines )
		{
		}
	}

}
