/*
 * Checks a daily run definition and collects readable failure reasons, each prefixed with a red
 * dash in rich text. A missing run stops at once. The localization check only records a reason and
 * carries on, so it can appear alongside one later reason. The starting party, champions and
 * artifacts are then checked in that order, and the first null or empty collection ends the check.
 */
using UnityEngine;

public class ValidateDailyRun : MonoBehaviour
{

	public static CCValidateReason Validate(CSDailyRun dailyRun, ManagerLocalization managerLocalization)
	{
		CCValidateReason result = new CCValidateReason();

		// if it doesn't exist
		if(dailyRun == null)
		{
			result.isValid = false;
			result.AddReason("<color=red> - </color> Missing daily run data!");
			
			return result;
		}

		// does it have all the localization entries
		if(dailyRun.GetDataID() == null || dailyRun.GetDataID() == "DailyRunName" || !managerLocalization.StringExists(dailyRun.GetDataID()) || dailyRun.GetDescriptionID() == null || dailyRun.GetDescriptionID() == "DailyRunName_Description" || !managerLocalization.StringExists(dailyRun.GetDescriptionID()))
		{
			// Rejects null IDs, IDs still equal to the default placeholder names, and IDs with no
			// localization entry, for both the name and the description.
			result.isValid = false;
			result.AddReason("<color=red> - </color> Missing localization entry!");
		}

		// does it have a starting party
		if(dailyRun.startingParty == null)
		{
			result.isValid = false;
			result.AddReason("<color=red> - </color> No starting party!");
			
			return result;
		}

		if(dailyRun.startingParty.Count == 0)
		{
			result.isValid = false;
			result.AddReason("<color=red> - </color> No starting party!");
	
			return result;
		}

		// does it have a starting hero
		if(dailyRun.startingChampions == null)
		{
			result.isValid = false;
			result.AddReason("<color=red> - </color> No starting hero!");
			
			return result;
		}

		if(dailyRun.startingChampions.Count == 0)
		{
			result.isValid = false;
			result.AddReason("<color=red> - </color> No starting hero!");
	
			return result;
		}

		// does it have some artifacts inside
		if(dailyRun.startingArtifacts == null)
		{
			result.isValid = false;
			result.AddReason("<color=red> - </color> No starting artifacts!");
			
			return result;
		}

		if(dailyRun.startingArtifacts.Count == 0)
		{
			result.isValid = false;
			result.AddReason("<color=red> - </color> No starting artifacts!");
			return result;
		}

		// isValid is only ever set to false here, so a passing run keeps whatever value the new
		// result started with.
		return result;
	}
}
