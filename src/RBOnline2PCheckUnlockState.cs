/*
 * Runs after an online two-player match and decides which unlock pop-ups to show before returning
 * to the title menu. Friend battles record the friend's hashed name and may unlock a robot based
 * on how many distinct friends have been played. Other matches, if the first player's robot is
 * alive, may unlock a robot tied to the current rank or show a newly earned crown. Closing a rank
 * or crown pop-up runs the rank check again, while closing a friend pop-up loads the title menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RBOnline2PCheckUnlockState : RBState
{
    private UnlockedRobotUIView unlockRobotUIView;
    private UnlockedTagUIView unlockedTagUIView;

    public override void Enter()
    {
        base.Enter();

        // Only the first player's robot is checked. If it isn't alive outside a friend battle, the
        // title menu loads with no pop-ups.
        RBRobot robot = (RBRobot)context.scene.model.playerManager.players[0];
        if (PersistentMonoSingleton<Main>.Instance.isFriendBattle)
        {
            CheckForFriendUnlockPop();
        }   
        else if (robot.Alive)
        {
            CheckForUnlockPopUp();
        }
        else
        {
            context.scene.game.LoadScene(GameStateId.TitleMenu);
        }
    }

    private void CheckForUnlockPopUp()
    {
        int currentRank = PersistentMonoSingleton<RankManager>.Instance.Rank;
        List<string> ownedCharacterIdList = GameSaveManager.RetrieveListValue(GameSaveDataId.ownedMPRobotIdList);

        bool hasRankTagUnlock = PersistentMonoSingleton<RankManager>.Instance.CheckRobotUnlock(currentRank);
        int rankUnlock = PersistentMonoSingleton<RankManager>.Instance.GetRobotUnlockForRank(currentRank);

        // -1 from GetRobotUnlockForRank means no robot for this rank. Any other value indexes the
        // rank-unlock character id list.
        string robotUnlockId = rankUnlock != -1 ? CharacterId.online2PRankUnlockedCharacterIdList[rankUnlock] : string.Empty;
        int unlockedCrown = GameSaveManager.RetrieveIntValue(GameSaveDataId.newUnlockedCrown);

        // A robot unlocks only when the rank check passes, the id is non-empty and the robot isn't
        // already in the saved owned list.
        if (hasRankTagUnlock && !string.IsNullOrEmpty(robotUnlockId) && !ownedCharacterIdList.Contains(robotUnlockId))
        {
            RobotDataManager.UnlockMPRobot(robotUnlockId);
            ShowUnlockRobotUI(robotUnlockId);
        }
        else if (unlockedCrown != -1)
        {
            // The stored crown is reset to -1 before its pop-up shows, so the repeated rank check
            // doesn't show the same crown again.
            GameSaveManager.StoreIntValue(GameSaveDataId.newUnlockedCrown, -1);
            ShowCrownUnlockedUI(PersistentMonoSingleton<RankCrowns>.Instance.GetCrown(unlockedCrown));
        }
        else
        {
            context.scene.game.LoadScene(GameStateId.TitleMenu);
        }
    }

    private void CheckForFriendUnlockPop()
    {
        Debug.Log("CheckForFriendUnlockPop");
        bool hasUnlocked = false;
        string newFriendUnlockRobotID = CheckFriendName();
        if (newFriendUnlockRobotID != null)
        {
            // UnlockMPRobot's result decides whether the pop-up shows; a false result falls
            // through to the title menu.
            hasUnlocked = RobotDataManager.UnlockMPRobot(newFriendUnlockRobotID);
        }
        
        if (newFriendUnlockRobotID != null && hasUnlocked)
        {
            Debug.Log("UNLOCK FRIENDS MP ROBOT: " + newFriendUnlockRobotID);
            ShowUnlockRobotUI(newFriendUnlockRobotID, true);
        }
        else
        {
            context.scene.game.LoadScene(GameStateId.TitleMenu);
        }
        
    }

    private void FriendUnlockDone()
    {
        context.scene.game.LoadScene(GameStateId.TitleMenu);
    }

    private void ShowUnlockRobotUI(string robotId, bool friendUnlock = false)
    {
        CharacterProperties character = MonoSingleton<CharacterManager>.Instance.RetrieveCharacter(robotId);

        unlockRobotUIView = UIMenu.IntantiateUIMenu<UnlockedRobotUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedRobotUIViewPrefab);
        if(friendUnlock)
        {
            // A friend unlock closes to the title menu, while a rank unlock closes back into
            // CheckForUnlockPopUp so further pop-ups can follow.
            unlockRobotUIView.Show(character, FriendUnlockDone);
        }
        else
        {
            unlockRobotUIView.Show(character, CheckForUnlockPopUp);
        }
    }

    private void ShowCrownUnlockedUI(RankCrown crown)
    {
        string mainText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_new_crown");
        string subText = MonoSingleton<LocalizedTextDatabase>.Instance.Get("rb_unlock_crown");
        // The #crownType placeholder in both texts becomes the crown id, and #rank in the subtext
        // becomes the crown's unlock rank.
        mainText = mainText.Replace("#crownType", crown.id);
        subText = subText.Replace("#crownType", crown.id);
        subText = subText.Replace("#rank", crown.unlockRank.ToString());

        unlockedTagUIView = UIMenu.IntantiateUIMenu<UnlockedTagUIView>(MonoSingleton<RAssetDatabase>.Instance.panelDatabase.unlockedTagUIView);
        unlockedTagUIView.Show(mainText, subText, crown.colour, CheckForUnlockPopUp, TagIcon.Crown);
    }

    private string CheckFriendName()
    {
        string unlockRobotId = null;
        FriendInfo friend = PersistentMonoSingleton<Main>.Instance.onlineMPfriend;
        // The friend's name is compared and saved as an MD5 sum. The friend reference on Main is
        // cleared right after being read.
        string friendNameMD5 = friend != null ? MD5.Md5Sum(friend.Name) : null;
        PersistentMonoSingleton<Main>.Instance.onlineMPfriend = null;

        List<string> uniqueFriendsList = GameSaveManager.RetrieveListValue(GameSaveDataId.playedOnlineFriendList);
        Debug.Log("CheckFriendName playedOnlineFriendList = " + uniqueFriendsList);

        // Only a friend not yet in the saved list counts. The hash is added and saved, and the
        // list's new size picks the robot, e.g. a third distinct friend asks for the unlock for
        // count 3.
        if (friend != null && !(uniqueFriendsList.Contains(friendNameMD5)))
        {
            uniqueFriendsList.Add(friendNameMD5);
            GameSaveManager.StoreListValue(GameSaveDataId.playedOnlineFriendList, uniqueFriendsList);

            Debug.Log("CheckFriendName Playing with new friend for first time: " + friend.Name + " (total " + uniqueFriendsList.Count + " friends)");
            unlockRobotId = MonoSingleton<CharacterManager>.Instance.GetRobotUnlockForFriendsCount(uniqueFriendsList.Count);
        }

        // This stays null when there is no friend or the friend was already in the list.
        return unlockRobotId;
    }
}
