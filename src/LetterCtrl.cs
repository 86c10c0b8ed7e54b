using UnityEngine;

public class LetterCtrl : MonoBehaviour
{
    public Vector2 pos;             // board index: x is the row, y the column
    public string letter = "";      // "" until a word or fillBoard writes the cell
    public bool selected;
}
