/*
 * Stand-in for the engine's UI text (UnityEngine.UI): only the text it shows.
 */
namespace UnityEngine.UI;

public class Text : MonoBehaviour
{
    public string text;
}
