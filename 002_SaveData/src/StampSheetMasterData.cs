/*
 * Holds one stamp sheet's bonus strings, one slot per stamp. The default constructor fills 30
 * empty slots. The copy constructor builds a new array, so changing a copy's slots leaves the
 * source unchanged.
 */
using System;

[Serializable]
public class StampSheetMasterData
{
    // Stamp sheet max
    public const int MAX_STAMP_PER_SHEET = 30;

    public string[] arrBonus;

    public StampSheetMasterData()
    {
        this.arrBonus = new string[MAX_STAMP_PER_SHEET];

        for (int i = 0; i < this.arrBonus.Length; i++)
        {
            this.arrBonus[i] = string.Empty;
        }
    }

    public StampSheetMasterData(StampSheetMasterData md)
    {
        this.arrBonus = new string[md.arrBonus.Length];
        for (int i = 0; i < md.arrBonus.Length; i++)
        {
            this.arrBonus[i] = md.arrBonus[i];
        }
    }
}
