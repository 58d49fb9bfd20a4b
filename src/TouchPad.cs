/*
 * Rotates the currently chosen weapon in world space as the pointer drags across this UI area.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPad : MonoBehaviour, IPointerDownHandler, IDragHandler {
  private Game game;
  public Vector3 downPointV3, pointV3, deltaV3;
  private float k = 0.4f;

  private void Start() {
    game = Game.instance;
  }

  public void OnPointerDown(PointerEventData eventData) {
    downPointV3 = Input.mousePosition;
  }

  public void OnDrag(PointerEventData data) {
    pointV3 = Input.mousePosition;
    deltaV3 = pointV3 - downPointV3;
    // Swapping the axes turns horizontal drag into rotation around Y, e.g. 10 px right gives (0,
    // -10, 0), times k is -4 degrees.
    deltaV3 = new Vector3(deltaV3.y, -deltaV3.x, 0);
    Transform tr = game.weaponList[game.ui.chooseItem].transform;
    tr.Rotate(deltaV3 * k, Space.World);
    // Moving the baseline each event keeps the rotation incremental, not cumulative from the
    // press.
    downPointV3 = pointV3;
  }
}
