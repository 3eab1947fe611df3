/*
 * Stand-in for the PlayFab client SDK (PlayFab, PlayFab.ClientModels). No game server can be had
 * here, so this keeps the title on this machine: a login gives each device id its own player id;
 * the statistics each player sends are kept per statistic name and ranked highest first for the
 * leaderboard calls (0-based Position; a board nobody has sent to is empty). Players and
 * statistics are kept between starts in the JSON file at PlayFabSettings.DataFile, read on first
 * use and written after each change; unset, they are kept in memory only.
 * GetTime answers the machine's UTC time; GetTitleData reads the key/value pairs of the JSON file
 * at PlayFabSettings.TitleDataFile. When that file is missing the server counts as unreachable
 * and every call fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using PlayFab.ClientModels;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
        public override string ToString() { return ErrorMessage; }
    }

    public static class PlayFabSettings
    {
        public static string TitleDataFile = "titledata.json";
        public static string DataFile;
    }

    public static class PlayFabClientAPI
    {
        /// <summary>What the server keeps: device id to player id, and statistic name to player id to value.</summary>
        class Title
        {
            public Dictionary<string, string> Players { get; set; } = new Dictionary<string, string>();
            public Dictionary<string, Dictionary<string, int>> Statistics { get; set; } = new Dictionary<string, Dictionary<string, int>>();
        }

        static Title title;
        static string titleFile;
        static string loggedIn;

        /// <summary>The title kept in PlayFabSettings.DataFile, read again when that setting changes.</summary>
        static Title Kept
        {
            get
            {
                if (title == null || titleFile != PlayFabSettings.DataFile)
                {
                    titleFile = PlayFabSettings.DataFile;
                    title = titleFile != null && File.Exists(titleFile) ? JsonSerializer.Deserialize<Title>(File.ReadAllText(titleFile)) : new Title();
                }
                return title;
            }
        }

        static void Keep()
        {
            if (titleFile == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(titleFile)));
            File.WriteAllText(titleFile, JsonSerializer.Serialize(title));
        }

        static bool Fails(Action<PlayFabError> errorCallback, bool needsLogin = true)
        {
            string problem = !File.Exists(PlayFabSettings.TitleDataFile) ? "Cannot reach the server"
                : needsLogin && loggedIn == null ? "Must be logged in to call this method" : null;
            if (problem != null) errorCallback?.Invoke(new PlayFabError { ErrorMessage = problem });
            return problem != null;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (Fails(errorCallback, false)) return;
            var players = Kept.Players;
            if (!players.TryGetValue(request.CustomId, out string id))
            {
                if (!request.CreateAccount)
                {
                    errorCallback?.Invoke(new PlayFabError { ErrorMessage = "User not found" });
                    return;
                }
                id = (players.Count + 1).ToString("X16");
                players[request.CustomId] = id;
                Keep();
            }
            loggedIn = id;
            resultCallback?.Invoke(new LoginResult { PlayFabId = id });
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (Fails(errorCallback)) return;
            foreach (StatisticUpdate update in request.Statistics)
            {
                if (!Kept.Statistics.TryGetValue(update.StatisticName, out var board)) Kept.Statistics[update.StatisticName] = board = new Dictionary<string, int>();
                board[loggedIn] = update.Value;
            }
            Keep();
            resultCallback?.Invoke(new UpdatePlayerStatisticsResult());
        }

        static List<PlayerLeaderboardEntry> Ranked(string statisticName, Action<PlayFabError> errorCallback)
        {
            if (Fails(errorCallback)) return null;
            // A board that no player has sent a value to yet is empty.
            if (!Kept.Statistics.TryGetValue(statisticName, out var board)) board = new Dictionary<string, int>();
            return board.OrderByDescending(e => e.Value)
                .Select((e, i) => new PlayerLeaderboardEntry { PlayFabId = e.Key, StatValue = e.Value, Position = i }).ToList();
        }

        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            var ranked = Ranked(request.StatisticName, errorCallback);
            if (ranked == null) return;
            resultCallback?.Invoke(new GetLeaderboardResult { Leaderboard = ranked.Skip(request.StartPosition).Take(request.MaxResultsCount ?? 10).ToList() });
        }

        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            var ranked = Ranked(request.StatisticName, errorCallback);
            if (ranked == null) return;
            PlayerLeaderboardEntry player = ranked.FirstOrDefault(e => e.PlayFabId == (request.PlayFabId ?? loggedIn));
            if (player == null)
            {
                errorCallback?.Invoke(new PlayFabError { ErrorMessage = "Player not on the leaderboard" });
                return;
            }
            int count = request.MaxResultsCount ?? 10;
            int start = Math.Max(0, Math.Min(player.Position - count / 2, ranked.Count - count));
            resultCallback?.Invoke(new GetLeaderboardAroundPlayerResult { Leaderboard = ranked.Skip(start).Take(count).ToList() });
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (Fails(errorCallback)) return;
            resultCallback?.Invoke(new GetTimeResult { Time = DateTime.UtcNow });
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null)
        {
            if (Fails(errorCallback)) return;
            var data = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PlayFabSettings.TitleDataFile));
            resultCallback?.Invoke(new GetTitleDataResult { Data = data });
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithCustomIDRequest { public string CustomId; public bool CreateAccount; }
    public class LoginResult { public string PlayFabId; }
    public class StatisticUpdate { public string StatisticName; public int Value; }
    public class UpdatePlayerStatisticsRequest { public List<StatisticUpdate> Statistics; }
    public class UpdatePlayerStatisticsResult { }
    public class PlayerLeaderboardEntry { public string DisplayName; public string PlayFabId; public int Position; public int StatValue; }
    public class GetLeaderboardRequest { public string StatisticName; public int StartPosition; public int? MaxResultsCount; }
    public class GetLeaderboardResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetLeaderboardAroundPlayerRequest { public string PlayFabId; public string StatisticName; public int? MaxResultsCount; }
    public class GetLeaderboardAroundPlayerResult { public List<PlayerLeaderboardEntry> Leaderboard; }
    public class GetTimeRequest { }
    public class GetTimeResult { public DateTime Time; }
    public class GetTitleDataRequest { }
    public class GetTitleDataResult { public Dictionary<string, string> Data; }
}
