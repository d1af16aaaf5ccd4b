/*
 * Creates the settings table if needed, then saves connection settings when given five arguments
 * or the sort and filter dates when given three, and finally prints the stored settings.
 */
using System;
using IxdaZo.Database;

DatabaseHelper.InitializeDatabase();
if (args.Length == 5)
    SettingsRepository.UpdateSettings(args[0], int.Parse(args[1]), args[2], args[3], int.Parse(args[4]));
else if (args.Length == 3)
    SettingsRepository.UpdateUiPreferences(args[0], DateTime.Parse(args[1]), DateTime.Parse(args[2]));

var s = SettingsRepository.GetSettings();
Console.WriteLine($"server={s.Server} port={s.Port} cacheTime={s.CacheTime} username={s.Username} password={s.Password} sort={s.LastSort} from={s.FilterFromDate} to={s.FilterToDate}");
