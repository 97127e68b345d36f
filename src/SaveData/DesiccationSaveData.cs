/*
 * Stores this mod's per-save world progress in SlugBase save data under a fixed key, as a record
 * of quest, kill, judgement and conversation values. DSave fetches that record from a
 * MiscWorldSaveData, creating and storing a default one on first access so later calls return the
 * same instance.
 */
using Desiccation.Enums;
using Desiccation.ExtendedPebbles;
using Pom;
using SlugBase;
using SlugBase.SaveData;
namespace Desiccation.SaveData;
using SlugBase.Features;
using static SlugBase.Features.FeatureTypes;

public record DesiccationSaveDataMiscWorld {
  public bool QuestActive { get; set; } = false;
  public int KillsAssumed { get; set; } = 0;
  public int KillsActual { get; set; } = 0;

  //Checks for already murdered neurones
  public int PebblesNeurones { get; set; } = 0;

  //Checks for if Pebbles is better than Chain
  public bool ChainJudgement { get; set; } = true;
  public bool RainJudgement { get; set; } = true;
  public bool FriendToPebbles { get; set; } = false;

public int DustyConversationsHad {get; set;} = 0;

  /// <summary>
  /// Built on first read with whatever saveStateNumber holds at that moment, then reused.
  /// </summary>
  public CLOracleState CLOracleState {
    get {
      return clOracleState ??
             (clOracleState = new CLOracleState(false, saveStateNumber));
    }
  }

  private CLOracleState clOracleState;

  public SlugcatStats.Name saveStateNumber;
}

public static class DesiccationSaveData
{
  public static DesiccationSaveDataMiscWorld DSave(this MiscWorldSaveData data)
  {
    var slugBaseData = data.GetSlugBaseData();

    if (slugBaseData.TryGet("quameren.desiccation", out DesiccationSaveDataMiscWorld sd))
      return sd;

    slugBaseData.Set("quameren.desiccation", sd = new DesiccationSaveDataMiscWorld());
    return sd;
  }
}
