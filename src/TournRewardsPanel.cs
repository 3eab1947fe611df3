/*
 * The claim panel of a finished tournament: TournamentPanel sets the bracket, the place and the
 * card counts before opening it, and OnEnable shows them.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournRewardsPanel : MonoBehaviour
{
    public int bracketNum;
    public int placeNum;
    public int commonNum;
    public int uncommonNum;
    public int rareNum;
    public int ultraNum;
    public int legendaryNum;

    public Text placeText;
    public Text rewardsText;

    void OnEnable()
    {
        placeText.text = "Bracket " + bracketNum + ", place " + placeNum.ToString("n0");
        rewardsText.text = commonNum + " common, " + uncommonNum + " uncommon, " + rareNum + " rare, " + ultraNum + " ultra, " + legendaryNum + " legendary";
    }
}
