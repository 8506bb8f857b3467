/*
 * Holds three UI Text references for index, name and points.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrfbLeaderBoard : MonoBehaviour
{
	public Text txtIndex, txtName, txtPoints;
}
