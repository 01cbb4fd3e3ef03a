using System;
using System.Collections.Generic;
using UnityEngine;

public class DailyRewardsManager
{
    public const int EMPTY_PLAYER_ID = -1;

    public class MatchStatisticsForRewards
    {
        public int localScore,awayScore,doubleFlips,tripleFlips;
        public bool isTorneo= false,isUltimaRondaTorneo = false,isFriend = false;

        public MatchStatisticsForRewards() { }

        public bool PartidoGanado
        {
            get { return localScore > awayScore; }
        }

        public bool PartidoEmpatado
        {
            get { return localScore == awayScore; }
        }
        
        public void SetFormVariables(WWWForm form)
        {
            form.AddField("double_flips", doubleFlips);
            form.AddField("triple_flips", tripleFlips);
        }

        public string ToJSON()
        {
            return JsonUtility.ToJson(this);
        }
    }

    public List<DailyRewardMission> missions;
    public DateTime nextDay, nextReplace;
    public bool newMisions = false;

    public DailyRewardsManager(SimpleJSON.JSONNode data) {
        missions = new List<DailyRewardMission>();

        if (data == null)
            return;

        // Missions list
        if(data["missions"] != null)
            foreach (var mission in data["missions"].Childs)
                missions.Add( new DailyRewardMission(mission));

        // Times until next events
        nextDay = DateTime.Now.AddSeconds(data["next_day"].AsDouble);
        nextReplace = DateTime.Now.AddSeconds(data["next_replace"].AsDouble);

        SendNewMissionsMetrics();
    }

    public int GetTotalRewardCoins() {
        int ret = 0;
        foreach (DailyRewardMission mission in missions)
            if (mission.reward.GetTypeReward() == RewardTypes.Coins)
                ret += mission.reward.GetQuantity();

        return ret;
    }

    public int GetPlayerRewardID()
    {
        foreach (DailyRewardMission mission in missions)
        {
            int id = mission.GetPlayerId();
            if(id != DailyRewardsManager.EMPTY_PLAYER_ID)
                return id;
        }

        return DailyRewardsManager.EMPTY_PLAYER_ID;
    }

    public bool IsSpecial()
    {
        foreach (DailyRewardMission mission in missions)
            if (mission.isSpecial)
                return true;
        return false;
    }

    public bool AreAllCompleted() {
        return missions.TrueForAll(mis => mis.completa);
    }

    // Return if any mission was just completed
    public bool AnyJustDone() {
        foreach(DailyRewardMission m in missions)
            if (m.recienCompleta)
                return true;

        return false;
    }

    // Return if any mission is new and set newMissions to false
    public bool AnyNewMission() {
        bool ret = newMisions;
        newMisions = false;
        return ret;
    }

    public void ClearJustDone() {
        foreach (DailyRewardMission m in missions)
            m.recienCompleta = false;
    }

    public bool IsWaiting() {
        return missions == null || missions.Count == 0;
    }

    public void ClearMisiones()
    {
        missions.Clear();
    }

    public void SendMetricsOnCompletedMissions() {
        foreach(DailyRewardMission m in missions) {
            if (!m.recienCompleta)
                continue;

            int id = m.GetPlayerId();
            int rarity;
            if(id == DailyRewardsManager.EMPTY_PLAYER_ID)
                rarity = 0;
            else
                rarity = CardRepository.Instance.GetCardRarity(id);

            AnalyticsPRINOTRA.Event_Mission_Finished(m.type, m.level, rarity);
        }
    }

    // Send the info to the missions, doesn't care about type stuff (match or tournament)
    public void ProgressMissions(MatchStatisticsForRewards stats) {
        if (!Config.areDailyRewardsOpen) return;
        foreach (DailyRewardMission m in missions) {
            // Avoid increment completed missions
            if (!m.completa) {
                ProgressMission(m, stats);

                // If recently completed
                if(m.completa)
                    m.recienCompleta = true;
            }
        }
    }

    // Increment correspondent 
    public void ProgressMission(DailyRewardMission mision, MatchStatisticsForRewards stats) {
        switch(mision.type) 
        {
            case 1: // Win X Matches
                if(stats.PartidoGanado)
                    mision.quantity++;
                break;
            case 2: // Win X friends Match
                if(stats.PartidoGanado && stats.isFriend)
                    mision.quantity++;
                break;
            case 3: // Win X Tournements Matches
                if(stats.PartidoGanado && stats.isTorneo)
                    mision.quantity++;
                break;
            case 4: // Win X Consecutive Matches
                if(stats.PartidoGanado)
                    mision.quantity++;
                else
                    mision.quantity = 0;
                break;
            case 5: // Draw X matches
                if(stats.PartidoEmpatado)
                    mision.quantity++;
                break;
            case 6: // Draw X matches Consecutive
                if(stats.PartidoEmpatado)
                    mision.quantity++;
                else
                    mision.quantity = 0;
                break;
            case 7: // Play X Tournements
                if(stats.isTorneo)
                    mision.quantity++;
                break;
            case 8: // Win final X Tournements
                if (stats.PartidoGanado && stats.isUltimaRondaTorneo)
                    mision.quantity++;
                break;
            case 9: // Score X goals
                mision.quantity += stats.localScore;
                break;
            case 10: // X goals in friendly match
                if(stats.isFriend)
                    mision.quantity += stats.localScore;
                break;
            case 11: // X goals in tournement match
                if(stats.isTorneo)
                    mision.quantity += stats.localScore;
                break;
            case 12: // X goals in one match
                mision.quantity = stats.localScore;
                break;
            case 13: // X total double flips
                mision.quantity += stats.doubleFlips;
                break;
            case 14: // X total triple flips
                mision.quantity += stats.tripleFlips;
                break;
            case 15: // Do X double flips in one match, 
                mision.quantity = stats.doubleFlips;
                break;
        }
    }

    // Check if all missions are for the first time and send event
    public void SendNewMissionsMetrics() {

        // Missions are new if all are new
        newMisions = missions.TrueForAll(m => m.primeraVez);

        foreach(DailyRewardMission miss in missions) 
            if (miss.primeraVez) {
                // Get card rarity for metrics
                int cardId = miss.GetPlayerId();
                int cardRarity = cardId > 0 ? CardRepository.Instance.GetCardRarity(cardId) : 0;

                AnalyticsPRINOTRA.Event_Mission_Appear(miss.type, miss.level, cardRarity);
                miss.primeraVez = false;
            }
    }
}
