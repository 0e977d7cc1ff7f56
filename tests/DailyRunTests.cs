using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class DailyRunTests
{
	[Fact]
	public void TheScheduleRepeatsEveryRunInTurn()
	{
		CSDailyRunSchedule schedule = new CSDailyRunSchedule();
		schedule.schedule = new List<CSDailyRun> { new CSDailyRun(), new CSDailyRun() };
		CSStartingData startingData = new CSStartingData();
		typeof(CSStartingData).GetField("dailyRunSchedule", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(startingData, schedule);

		Assert.Same(schedule.schedule[1], startingData.GetDailyRun(3));
		Assert.Same(schedule.schedule[0], startingData.GetDailyRun(4));
	}
}
