/*
 * Round-trips a filled SaveDataManager through GetDataString and ReadDataString and checks that an
 * edited string is refused; ReadDataString reports each problem through the callback it is given,
 * collected here into a list so the test can see whether any problems were reported.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
	public class SaveDataTests
	{
		static SaveDataManager Saved()
		{
			SaveDataManager data = new SaveDataManager();
			data.UUID = "uuid-1234";
			data.LANG = "jp";
			data.COUNTRY_CODE = "JP";
			data.Dungeon["D001"] = "cleared";
			data.BeatMonsterHistory["M010"] = 3;
			return data;
		}

		[Fact]
		public void SaveStringReadsBackWithItsMd5Verified()
		{
			string text = Saved().GetDataString();
			Assert.StartsWith(SaveDataManager.VERIFY_CODE_START, text);

			SaveDataManager read = new SaveDataManager();
			List<string> errors = new List<string>();
			read.ReadDataString(text, errors.Add);
			Assert.Empty(errors);
			Assert.Equal("uuid-1234", read.UUID);
			Assert.Equal("jp", read.LANG);
			Assert.Equal("JP", read.COUNTRY_CODE);
			Assert.Equal("cleared", read.Dungeon["D001"]);
			Assert.Equal(3, read.BeatMonsterHistory["M010"]);
		}

		[Fact]
		public void TamperedSaveStringIsRefused()
		{
			// Changing only the UUID keeps the text readable but breaks its verification, so
			// exactly one error, VERIFY_ERROR_MESS, is expected and the edited UUID must not be
			// taken in.
			string text = Saved().GetDataString().Replace("uuid-1234", "uuid-9999");

			SaveDataManager read = new SaveDataManager();
			List<string> errors = new List<string>();
			read.ReadDataString(text, errors.Add);
			Assert.Equal(new[] { SaveDataManager.VERIFY_ERROR_MESS }, errors);
			Assert.NotEqual("uuid-9999", read.UUID);
		}
	}
}
