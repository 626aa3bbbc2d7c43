/*
 * Plain data holders handed to info pop-ups: a title and message pair, a robot slot reference for
 * help mode, an energy-cost variant that turns integer costs into display text, a hex variant that
 * adds terrain gain and visibility, and a robot info bundle whose properties only its constructor
 * sets.
 */
using System;
public class BasicInfoPopUpData
{
	public string infoTitle;
	public string infoMessage;

	public BasicInfoPopUpData (string infoTitle, string infoMessage)
	{
		this.infoTitle = infoTitle;
		this.infoMessage = infoMessage;
	}


}

public class RobotInfoHelpModePopUpData
{
	public RBRobotSlotView robotSlotView;
	public RobotInfoHelpModePopUpData (RBRobotSlotView robotSlotView )
	{
		this.robotSlotView = robotSlotView;
	}
}


public class EnergyCostInfoPopUpData
{
	public string infoTitle;
	public string infoMessage;
	public string energyCost;

	public EnergyCostInfoPopUpData (string infoTitle, string infoMessage, int energyCost)
	{
		string energyString = energyCost.ToString();
		// Negative costs are shown as a gain with a leading plus: -3 becomes "+3", while 5 stays
		// "5" and 0 stays "0".
		if (energyCost < 0)
		{
			energyString = "+" + Math.Abs(energyCost).ToString();
		}

		this.SetInfo(infoTitle, infoMessage, energyString);
	}

	/// <summary>
	/// The text overload stores the cost exactly as given, with no sign formatting.
	/// </summary>
	public EnergyCostInfoPopUpData (string infoTitle, string infoMessage, string energyCost)
	{
		this.SetInfo(infoTitle, infoMessage, energyCost);
	}

	/// <summary>
	/// Both constructors go through here, so the fields are assigned in one place.
	/// </summary>
	private void SetInfo(string infoTitle, string infoMessage, string energyCost)
	{
		this.infoTitle = infoTitle;
		this.infoMessage = infoMessage;
		this.energyCost = energyCost;
	}
}

public class HexInfoPopUpData : EnergyCostInfoPopUpData
{
	public string terrainGain;
	public bool isVisible;

	public HexInfoPopUpData (string infoTitle, string infoMessage, int energyCost, int terrainGain, bool isVisible) : base(infoTitle, infoMessage, energyCost)
	{
		// Terrain gain is stored as plain decimal text without the plus treatment energy gets, so
		// -2 stays "-2".
		this.terrainGain = terrainGain.ToString();
		this.isVisible = isVisible;
	}

	public HexInfoPopUpData (string infoTitle, string infoMessage, string energyCost, int terrainGain, bool isVisible) : base(infoTitle, infoMessage, energyCost)
	{
		this.terrainGain = terrainGain.ToString();
		this.isVisible = isVisible;
	}
}

public class RobotInfoPopUpData
{
	public RRobot robot { get; private set; }
	public int terrainGain { get; private set; }
	public string archEnemyName { get; private set; }

	public RobotInfoPopUpData (RRobot robot, int terrainGain, string archEnemyName)
	{
		this.robot = robot;
		this.terrainGain = terrainGain;
		this.archEnemyName = archEnemyName;
	}
}
