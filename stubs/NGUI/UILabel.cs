// Stand-in for NGUI's UILabel (not NGUI): a text label with its colours, written from what the
// game's Menu sets.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Color effectColor = Color.black;
}
