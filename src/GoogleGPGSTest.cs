/*
 * Test panel of immediate-mode GUI buttons in a three-column grid, each forwarding one call to the
 * GoogleGPGS singleton with the ids held in the public fields or with fixed sample arguments. The
 * room messaging buttons first fetch the current room and do nothing when there is none. The
 * single-recipient sends choose the first participant who is not the local player. Pressing Escape
 * quits the application.
 */
using UnityEngine;

public class GoogleGPGSTest : MonoBehaviour
{
    /// <summary>
    /// Inspector-editable ids, passed unchanged to the leaderboard and achievement calls below.
    /// </summary>
    public string leaderboardId = "your_leaderboard_id";
    public string achievementIdToBeUnlocked = "achievement_id_to_be_unlocked";
    public string achievementIdToBeIncremented = "achievement_id_to_be_incremented";

    /// <summary>
    /// Mathf.Min picks its int overload here, so the division is integer: a 1080-pixel short side
    /// gives (1080 - 40) / 3 = 346. The 40 covers the four 10-pixel margins around and between the
    /// three columns.
    /// </summary>
    private float _buttonWidth = (Mathf.Min(Screen.height, Screen.width) - 40) / 3;
    /// <summary>
    /// Rows start at y = 10 and step by 70, which is this height plus a 10-pixel gap.
    /// </summary>
    private float _buttonHeight = 60;

    #region Unity lifecycle methods

    private void OnGUI()
    {
        // Columns sit at x = 10, 20 + w and 30 + 2w, so each starts one button width plus 10
        // pixels after the previous one.
        if (GUI.Button(new Rect(10, 10, _buttonWidth, _buttonHeight), "Login"))
        {
            GoogleGPGS.Instance().Login();
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 10, _buttonWidth, _buttonHeight), "Logout"))
        {
            GoogleGPGS.Instance().Logout();
        }


        if (GUI.Button(new Rect(30 + (2*_buttonWidth), 10, _buttonWidth, _buttonHeight), "Load Leaderboard\nMetadata"))
        {
            GoogleGPGS.Instance().LoadLeaderboardMetadata(leaderboardId);
        }

        if (GUI.Button(new Rect(10, 80, _buttonWidth, _buttonHeight), "Load Leaderboard\nScores"))
        {
            // Passes the same leaderboard id with the all-time span, the public collection and a
            // count of 20; the trailing true is forwarded as given.
            GoogleGPGS.Instance().LoadLeaderboardScores(leaderboardId, GoogleLeaderboardTimeSpan.ALL_TIME, 20, GoogleLeaderboardCollection.PUBLIC, true);
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 80, _buttonWidth, _buttonHeight), "Load Current Player's\nScore Data"))
        {
            GoogleGPGS.Instance().LoadCurrentPlayerLeaderboardScore(leaderboardId, GoogleLeaderboardTimeSpan.ALL_TIME, GoogleLeaderboardCollection.PUBLIC);
        }

        if (GUI.Button(new Rect(30 + (2*_buttonWidth), 80, _buttonWidth, _buttonHeight), "Load Achievements"))
        {
            GoogleGPGS.Instance().LoadAchievements();
        }


        if (GUI.Button(new Rect(10, 150, _buttonWidth, _buttonHeight), "Show All\nLeaderboards"))
        {
            GoogleGPGS.Instance().ShowAllLeaderboards();
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 150, _buttonWidth, _buttonHeight), "Show Achievements"))
        {
            GoogleGPGS.Instance().ShowAchievements();
        }

        if (GUI.Button(new Rect(30 + (2*_buttonWidth), 150, _buttonWidth, _buttonHeight), "IsUserLoggedIn"))
        {
            // Only logs the result and changes nothing.
            Debug.Log("IsUserLoggedIn: " + GoogleGPGS.Instance().IsUserLoggedIn());
        }


        if (GUI.Button(new Rect(10, 220, _buttonWidth, _buttonHeight), "Submit Score"))
        {
            // Submits a fixed sample score of 100.
            GoogleGPGS.Instance().SubmitScore(leaderboardId, 100);
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 220, _buttonWidth, _buttonHeight), "Unlock\nAchievement"))
        {
            GoogleGPGS.Instance().UnlockAchievement(achievementIdToBeUnlocked);
        }

        if (GUI.Button(new Rect(30 + (2*_buttonWidth), 220, _buttonWidth, _buttonHeight), "Increment\nAchievement"))
        {
            // Increments by one step per click.
            GoogleGPGS.Instance().IncrementAchievement(achievementIdToBeIncremented, 1);
        }


        if (GUI.Button(new Rect(10, 290, _buttonWidth, _buttonHeight), "Show Invitation Inbox"))
        {
            GoogleGPGS.Instance().ShowInvitationInbox();
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 290, _buttonWidth, _buttonHeight), "Start QuickGame"))
        {
            // The sample arguments 1, 1 and 0 are forwarded unchanged.
            GoogleGPGS.Instance().StartQuickGame(1, 1, 0);
        }

        if (GUI.Button(new Rect(30 + (2*_buttonWidth), 290, _buttonWidth, _buttonHeight), "Invite Players\nto Room"))
        {
            GoogleGPGS.Instance().InvitePlayersToRoom(1, 1);
        }


        if (GUI.Button(new Rect(10, 360, _buttonWidth, _buttonHeight), "Leave Room"))
        {
            // Each room button reads the current room again when clicked and does nothing while it
            // is null.
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                GoogleGPGS.Instance().LeaveRoom(room.roomId);
            }
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 360, _buttonWidth, _buttonHeight), "Broadcast\nReliable Message"))
        {
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                // Every message and save button sends this same eight-byte sample payload.
                GoogleGPGS.Instance().BroadcastReliableMessage(room.roomId, new byte[] {1, 2, 3, 4, 5, 6, 7, 8});
            }
        }

        if (GUI.Button(new Rect(30 + (2*_buttonWidth), 360, _buttonWidth, _buttonHeight), "Send\nReliable Message"))
        {
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                // A message is sent only when the local participant id is known and the room lists
                // at least one participant.
                string _selfParticipantId = GoogleGPGS.Instance().GetSelfParticipantId();
                if (_selfParticipantId != null && room.participants != null && room.participants.Count > 0)
                {
                    for (int i = 0; i < room.participants.Count; i++)
                    {
                        GoogleParticipant participant = room.participants[i];
                        if (participant != null)
                        {
                            string participantId = participant.participantId;
                            // Skips null ids and the local player; the first other participant
                            // gets the message and the loop breaks, so each click sends at most
                            // one message.
                            if (participantId != null && !participantId.Equals(_selfParticipantId))
                            {
                                GoogleGPGS.Instance().SendReliableMessage(room.roomId, participantId,
                                    new byte[] {1, 2, 3, 4, 5, 6, 7, 8});
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (GUI.Button(new Rect(10, 430, _buttonWidth, _buttonHeight), "Broadcast\nUnreliable Message"))
        {
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                GoogleGPGS.Instance().BroadcastUnreliableMessage(room.roomId, new byte[] {1, 2, 3, 4, 5, 6, 7, 8});
            }
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 430, _buttonWidth, _buttonHeight), "Send\nUnreliable Message"))
        {
            GoogleRoom room = GoogleGPGS.Instance().GetCurrentRoom();
            if (room != null)
            {
                // Picks the recipient the same way as the reliable send, but sends over the
                // unreliable call.
                string _selfParticipantId = GoogleGPGS.Instance().GetSelfParticipantId();
                if (_selfParticipantId != null && room.participants != null && room.participants.Count > 0)
                {
                    for (int i = 0; i < room.participants.Count; i++)
                    {
                        GoogleParticipant participant = room.participants[i];
                        if (participant != null)
                        {
                            string participantId = participant.participantId;
                            if (participantId != null && !participantId.Equals(_selfParticipantId))
                            {
                                GoogleGPGS.Instance().SendUnreliableMessage(room.roomId, participantId,
                                    new byte[] {1, 2, 3, 4, 5, 6, 7, 8});
                                break;
                            }
                        }
                    }
                }
            }
        }

        if (GUI.Button(new Rect(30 + (2*_buttonWidth), 430, _buttonWidth, _buttonHeight), "Save Data\nto the Cloud"))
        {
            // The 0 here matches the 0 the Load button passes to LoadDataFromCloud, so a load
            // reads back what this button saved.
            GoogleGPGS.Instance().SaveDataToCloud(0, new byte[] {1, 2, 3, 4, 5, 6, 7, 8}, true);
        }

        if (GUI.Button(new Rect(10, 500, _buttonWidth, _buttonHeight), "Load Data\nfrom the Cloud"))
        {
            GoogleGPGS.Instance().LoadDataFromCloud(0);
        }

        if (GUI.Button(new Rect(20 + _buttonWidth, 500, _buttonWidth, _buttonHeight), "Show Saved Games"))
        {
            GoogleGPGS.Instance().ShowSavedGames();
        }

        if (GUI.Button(new Rect(30 + (2*_buttonWidth), 500, _buttonWidth, _buttonHeight), "Save Game"))
        {
            // Passes null as the second argument and a fixed label string.
            GoogleGPGS.Instance().SaveGame(new byte[] {1, 2, 3, 4, 5, 6, 7, 8}, null, "Saved game");
        }
    }
    
    private void Update()
    {
        // Unity also reports the Android back key as Escape, so that key quits too.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    #endregion
}
