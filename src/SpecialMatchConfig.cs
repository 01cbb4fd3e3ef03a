/*
 * Parses the special-match section of the server config into data for each mode plus mode-specific
 * limits. With a null node the four data structs keep their defaults and the numeric fields keep
 * their initial values. Otherwise all four modes are read, and four of the limits are overwritten
 * from the matching sub-objects.
 */
using SimpleJSON;

public class SpecialMatchConfig
{
    public SpecialMatchData fastMatchData;

    public SpecialMatchData blockMatchData;

    public SpecialMatchData bonusMatchData;

    public SpecialMatchData chainMatchData;

    /// <summary>
    /// valorTokenMin and valorTokenMax are not read from the data here.
    /// </summary>
    public int valorTokenMin;

    public int fastMatchTurnTime = 12;

    public int blockMatchaffectedCellsMax = 2;

    public int bonusMatchaffectedCellsMax = 4;

    public int bonusMatchMaxBonus = 2;

    public int valorTokenMax = 11;

    public SpecialMatchConfig(JSONNode data)
    {
        if (data == null)
        {
            return;
        }
        fastMatchData = new SpecialMatchData(data["fast_match"]);
        blockMatchData = new SpecialMatchData(data["block_match"]);
        bonusMatchData = new SpecialMatchData(data["bonus_match"]);
        chainMatchData = new SpecialMatchData(data["chain_match"]);

        fastMatchTurnTime = data["fast_match"]["turn_time"].AsInt;
        blockMatchaffectedCellsMax = data["block_match"]["affected_cells_max"].AsInt;
        bonusMatchaffectedCellsMax = data["bonus_match"]["affected_cells_max"].AsInt;
        bonusMatchMaxBonus = data["bonus_match"]["max_bonus"].AsInt;
    }

    public struct SpecialMatchData
    {
        public int minDivision;

        public float probability;

        /// <summary>
        /// Reads one mode's minimum division and its probability value.
        /// </summary>
        public SpecialMatchData(JSONNode data)
        {
            minDivision = data["min_division"].AsInt;
            probability = data["probability"].AsFloat;
        }
    }
}
