/*
 * Fills in the end-of-match screen on enable and pays the local player. Two-seat games, against
 * the computer or online with two players, use panel1 and pay the whole prize only to first place.
 * Larger games use panel2, where winners fill the slots from the top in finishing order and losers
 * fill them from the bottom; a local winner is paid a share by place.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour
{

    public GameObject panel1, panel2;
    public Text rewardLabel;
    public GameObject win, loose;

    public Text[] playerLabels;
    public RawImage[] playerImages;

    void OnEnable()
    {
        panel1.SetActive(false);
        panel2.SetActive(false);
        win.SetActive(false);
        loose.SetActive(false);
        rewardLabel.transform.parent.gameObject.SetActive(false);

        if (PlayersManager.vsComputer || (PlayersManager.isMultiplayer && PlayersManager.numberOfPlayers == 2))
        {
            panel1.SetActive(true);
            if (PlayersManager.defaultManager.me.winPosition == 1)
            {
                win.SetActive(true);
                rewardLabel.transform.parent.gameObject.SetActive(true);
                // The prize already holds both stakes, so a win returns the player's own stake
                // plus the opponent's.
                CoinsBank.AddCoins(PlayersManager.prize);
                AdsManager.defaultManager.ShowVictoryAd();
            }
            else
            {
                loose.SetActive(true);
                AdsManager.defaultManager.ShowFailureAd();
            }
            rewardLabel.text = PlayersManager.prize.ToString();
        }
        else
        {
            // The fourth slot's row is hidden only when three players took part.
            playerLabels[3].transform.parent.gameObject.SetActive(!(PlayersManager.numberOfPlayers == 3));
            panel2.SetActive(true);
            // If the winners and losers don't account for every player, each active player not
            // among the winners or the losers is counted as a loser.
            if ((PlayersManager.defaultManager.winners.Count + PlayersManager.defaultManager.loosers.Count) < PlayersManager.numberOfPlayers)
            {
                foreach (Player player in PlayersManager.defaultManager.activePlayers)
                {
                    // add marks a player found among the winners, which keeps that player out of
                    // the losers.
                    bool add = false;
                    foreach (Player player2 in PlayersManager.defaultManager.winners)
                    {
                        if (player == player2)
                        {
                            add = true;
                            break;
                        }
                    }
                    if (!add && !PlayersManager.defaultManager.loosers.Contains(player))
                    {
                        PlayersManager.defaultManager.loosers.Add(player);
                    }
                }
            }
            if (PlayersManager.defaultManager.winners.Count > 0)
            {
                for (int i = 0; i < PlayersManager.defaultManager.winners.Count; i++)
                {
                    if (PlayersManager.defaultManager.winners[i].playerID == PlayersManager.defaultManager.me.playerID)
                    {
                        int part1 = 0, part2 = 0, part3 = 0;
                        if (PlayersManager.numberOfPlayers == 4)
                        {
                            // Shares by place, with remainders dropped: four players split sixths
                            // 3/2/1, so 4000 gives 1998, 1332 and 666; three players split fifths
                            // 3/2 and third gets nothing; with two, first takes all.
                            int rest = PlayersManager.prize / 6;
                            part1 = rest * 3;
                            part2 = rest * 2;
                            part3 = rest;
                        }
                        else if (PlayersManager.numberOfPlayers == 3)
                        {
                            int rest = PlayersManager.prize / 5;
                            part1 = rest * 3;
                            part2 = rest * 2;
                        }
                        else if (PlayersManager.numberOfPlayers == 2)
                        {
                            part1 = PlayersManager.prize;
                        }

                        int[] coins = new int[] { part1, part2, part3 };
                        // The winner's index i is the finishing place, so coins[i] pays part1 to
                        // first, part2 to second and part3 to third.
                        CoinsBank.AddCoins(coins[i]);
                    }
                    // Every winner's name and photo goes into slot i, not just the local player's.
                    playerLabels[i].text = PlayersManager.defaultManager.winners[i].myDice.playerName.text;
                    playerImages[i].texture = PlayersManager.defaultManager.winners[i].myDice.playerPhoto.texture;
                }
            }
            if (PlayersManager.defaultManager.loosers.Count > 0)
            {
                for (int i = PlayersManager.defaultManager.loosers.Count - 1; i > -1; i--)
                {
                    // Losers fill the shown slots from the bottom upward: with four players loser
                    // 0 goes in slot 3, loser 1 in slot 2.
                    playerLabels[PlayersManager.numberOfPlayers - 1 - i].text = PlayersManager.defaultManager.loosers[i].myDice.playerName.text;
                    playerImages[PlayersManager.numberOfPlayers - 1 - i].texture = PlayersManager.defaultManager.loosers[i].myDice.playerPhoto.texture;
                }
            }

            AdsManager.defaultManager.ShowVictoryAd();
        }

        if (PlayersManager.isMultiplayer)
        {
            MultiplayerController.Instance.LeaveGame();
        }
    }

    public void Home()
    {
        if (PlayersManager.isMultiplayer)
        {
            MultiplayerController.Instance.LeaveGame();
        }
        SceneLoader.LoadScene("home", false);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Retry()
    {
        if (PlayersManager.isMultiplayer)
        {
            MultiplayerController.Instance.LeaveGame();
        }

        if (PlayersManager.vsComputer)
        {
            // Against the computer the current scene reloads; an online Retry only leaves the
            // match.
            SceneLoader.LoadScene(SceneLoader.CurrentSceneName, false);
        }
    }
}
