// Stand-in for 2D Toolkit's text mesh (tk2dTextMesh), which no registry serves: the text, scale
// and colour that a renderer would draw, with only the members src/ calls.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public Vector3 scale = new Vector3(1, 1, 1);
	public Color color = new Color(1, 1, 1);

	/// <summary>
	/// In 2D Toolkit this rebuilds the mesh from text, scale and colour; there is no mesh here.
	/// </summary>
	public void Commit()
	{
	}
}
