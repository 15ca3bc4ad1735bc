/*
 * Shades one board cell by placing a MyMask over it. DisplayAt mirrors the column, builds a
 * cell-sized rect relative to the game window's minimum corner, stretches the mask over the whole
 * game window and activates it. Hide deactivates the mask. Both fetch the mask first, so either
 * can be called before any other setup.
 */
using CustomTools;
using UnityEngine;

namespace ixvito
{
  /// <summary>
  /// Draw a shadow on a bubble.
  /// </summary>
  [RequireComponent (typeof (MyMask))]
  public class ShadowHint : MonoBehaviour
  {
    [SerializeField]
    private Vector2i _textureSizeInPixels;

    private MyMask _mask;

    private void Init ()
    {
      _mask = GetComponent<MyMask> ();
    }

    public void DisplayAt (Vector2i coord)
    {
      Init();

      GameBoard gameboard = MonoSingleton<GameBoard>.instance;
      
      var tCoord = coord;
      // The column is mirrored before lookup. For example, on an 8-column board, coord.x 0 becomes
      // 7.
      tCoord.x = gameboard.columns - 1 - coord.x;

      var bubblePosition = (Vector2) gameboard.GetCellPosition(tCoord.x, tCoord.y);
      var size = Vector2.one * gameboard.cellSize;
      
      var rect = new Rect();
      // The rect is expressed relative to the game window's minimum corner, and its center is
      // moved back by half a cell from the cell position.
      rect.center = bubblePosition - gameboard.gameWindow.min - size/2f;
      rect.size = size;
      
      var tMaskPos = _mask.transform.position;
      // The mask is centred horizontally on the window and placed half the window height below the
      // origin.
      tMaskPos.x = gameboard.gameWindow.size.x / 2;
      tMaskPos.y = -gameboard.gameWindow.size.y / 2;
      _mask.transform.position = tMaskPos;

      _mask.FixedWidth = gameboard.gameWindow.size.x;
      _mask.FixedHeight = gameboard.gameWindow.size.y;

      _mask.DestinationRect = rect;
      _mask.gameObject.SetActive (true);
    }

    public void Hide ()
    {
      Init ();
      _mask.gameObject.SetActive (false);
    }
  }
}
