/*
 * Keeps static time values based on the server's HTTP Date header and on launch times stored in
 * PlayerPrefs. GetServerTimeAsync fills CurrentServerTime when its response arrives; until then
 * the span methods return null. SetFirstLaunchTime stores the current server time once, and
 * GetTimeSpanFromFirstLaunch computes the gap from that stored time and caches it.
 */
using RestSharp;
using System;
using System.Linq;
using UnityEngine;

namespace Controllers.MainManagers
{
  public class ServerTimeManager
  {
    /// <summary>
    /// Null until a response with a parseable Date header has been handled.
    /// </summary>
    public static DateTime? CurrentServerTime { get; set; }

    public static DateTime? FirstLaunchTime { get; set; }

    
    #region Private Fields

    /// <summary>
    /// Cached once computed, so later calls return the same span even after the server time is
    /// updated.
    /// </summary>
    static TimeSpan? _timeSpanFromFirstLaunch;

    #endregion

    #region Consts

    static string LAST_LAUNCH_TIME = "LastLaunchTime";

    #endregion

    #region Properties

    public static RestClient Client { get; set; }

    #endregion

    #region Constructors

    static ServerTimeManager()
    {
      Client = new RestClient(Network.ParseRestApi.ServerUrl + "/time");
      Client.Timeout = 5000;
    }

    #endregion

    #region Public Methods

    public static void SetFirstLaunchTime()
    {
      if (!PlayerPrefs.HasKey("FirstLaunchTime"))
      {
        Debug.Log("SET FIRST LAUNCH TIME - " + CurrentServerTime);
        // Written only when the key is absent. If CurrentServerTime is still null, the stored
        // string is empty, GetFirstLaunchTime then fails to parse it and returns null.
        PlayerPrefs.SetString("FirstLaunchTime", CurrentServerTime.ToString());
        PlayerPrefs.Save();
      }
    }

    public static TimeSpan? GetTimeSpanFromFirstLaunch()
    {
      if (_timeSpanFromFirstLaunch.HasValue)
      {
        return _timeSpanFromFirstLaunch;
      }
      var firstLaunchTime = GetFirstLaunchTime();
      if (firstLaunchTime.HasValue && CurrentServerTime.HasValue)
      {
        _timeSpanFromFirstLaunch = CurrentServerTime - firstLaunchTime;
        Debug.Log(_timeSpanFromFirstLaunch);
        return _timeSpanFromFirstLaunch;
      }
      return null;
    }

    public static void GetServerTimeAsync()
    {
      var request = new RestRequest(Method.GET);
      Client.ExecuteAsync(request, response =>
      {
        DateTime dateUTC = DateTime.MinValue;

        // Only the Date response header is used and the body is ignored. When the header is
        // missing or unparseable, the previous CurrentServerTime is kept.
        var dateHeader = response.Headers.FirstOrDefault(x => x.Name == "Date");
        if (dateHeader == null || dateHeader.Value == null)
        {
          return;
        }

        if (!DateTime.TryParse(dateHeader.Value.ToString().Replace("\"", string.Empty), System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dateUTC))
        {
          return;
        }

        CurrentServerTime = dateUTC;

        Debug.Log("GOT Google TIME");
      });
    }

    public static TimeSpan? GetTimeSpanFromLastLaunch()
    {
      var lastLaunchTime = GetLastLaunchTime();
      var currentServerTime = CurrentServerTime;
      // Unlike the first-launch span, this is not cached; it is null unless both times are known.
      return currentServerTime.HasValue && lastLaunchTime.HasValue ? currentServerTime - lastLaunchTime : null;
    }

    #endregion

    #region Private Methods

    static DateTime? GetFirstLaunchTime()
    {
      return PlayerPrefs.HasKey("FirstLaunchTime") ? DateTime.TryParse(PlayerPrefs.GetString("FirstLaunchTime"), out DateTime firstLaunchTime) ? (DateTime?) firstLaunchTime : null : null;
    }

    static DateTime? GetLastLaunchTime()
    {
      if (PlayerPrefs.HasKey(LAST_LAUNCH_TIME))
      {
        var lastLaunchTimeString = PlayerPrefs.GetString(LAST_LAUNCH_TIME);
        if (!string.IsNullOrEmpty(lastLaunchTimeString))
        {
          DateTime lastLaunchTime;
          if (DateTime.TryParse(lastLaunchTimeString, out lastLaunchTime))
            return lastLaunchTime;
        }
      }
      return null;
    }

    #endregion
  }
}
