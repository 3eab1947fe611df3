/*
 * One row of the tournament table, filled by TournamentPanel.updateTableCell.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardsCell : MonoBehaviour
{
    public Text placeText;
    public Text nameText;
    public Text scoreText;
}
