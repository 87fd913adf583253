/*
 * Each frame, writes the slash-separated hierarchy path of the object under the UI pointer into a
 * label; when nothing is hovered, the label keeps its last text.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.Text;

public class DebugGameUIView : MonoBehaviour {
    #pragma warning disable 649
    [SerializeField] UILabel touchObjectLabel;
    #pragma warning restore 649

    StringBuilder sb = new StringBuilder();

    private void Update() {
        UpdateHoveredObjectName();
    }
    
    void UpdateHoveredObjectName() {
        if (UICamera.hoveredObject != null) {
            // Resetting the reused builder keeps the previous frame's path from piling up.
            sb.Length = 0;
            sb.Append(UICamera.hoveredObject.name);
            bool end = false;
            Transform obj = UICamera.hoveredObject.transform.parent;
            while (!end) {
                if (obj != null) {
                    // Ancestors are prepended while walking upward, so Button under Panel under
                    // Root reads Root/Panel/Button.
                    sb.Insert(0, string.Format("{0}/", obj.gameObject.name));
                    obj = obj.parent;
                } else {
                    end = true;
                }
            }
            touchObjectLabel.text = sb.ToString();
        }
    }
}
