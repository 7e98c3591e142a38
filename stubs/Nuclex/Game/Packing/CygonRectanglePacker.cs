// Stand-in for the Nuclex rectangle packer, which no package registry serves here: a small
// skyline packer written from what Atlaser calls, the constructor and TryPack.
using System.Collections.Generic;
using System.Drawing;

namespace Nuclex.Game.Packing {

  /// <summary>Places rectangles in a fixed area on a skyline, lowest spot first, then leftmost</summary>
  public class CygonRectanglePacker {

    /// <summary>Initializes a packer for an area of the given size</summary>
    public CygonRectanglePacker(int packingAreaWidth, int packingAreaHeight) {
      this.packingAreaWidth = packingAreaWidth;
      this.packingAreaHeight = packingAreaHeight;
      this.heightSlices.Add(new Point(0, 0));
    }

    /// <summary>Tries to place a rectangle; false when it no longer fits in the area</summary>
    public bool TryPack(int rectangleWidth, int rectangleHeight, out Point placement) {
      placement = Point.Empty;
      int bestIndex = -1;
      for(int index = 0; index < this.heightSlices.Count; ++index) {
        int left = this.heightSlices[index].X;
        if(left + rectangleWidth > this.packingAreaWidth) {
          break;
        }

        // The rectangle rests on the highest slice it spans
        int top = 0;
        for(int other = index; other < this.heightSlices.Count && this.heightSlices[other].X < left + rectangleWidth; ++other) {
          top = System.Math.Max(top, this.heightSlices[other].Y);
        }

        if((top + rectangleHeight <= this.packingAreaHeight) && (bestIndex == -1 || top < placement.Y)) {
          bestIndex = index;
          placement = new Point(left, top);
        }
      }
      if(bestIndex == -1) {
        return false;
      }

      integrateRectangle(placement.X, rectangleWidth, placement.Y + rectangleHeight);
      return true;
    }

    /// <summary>Raises the skyline to the given height from left over the given width</summary>
    private void integrateRectangle(int left, int width, int bottom) {
      int right = left + width;

      // Height of the skyline where the new rectangle ends, which continues after it
      int heightAtRight = 0;
      foreach(Point slice in this.heightSlices) {
        if(slice.X <= right) {
          heightAtRight = slice.Y;
        }
      }

      this.heightSlices.RemoveAll(slice => slice.X >= left && slice.X <= right);
      int insertAt = this.heightSlices.FindIndex(slice => slice.X > right);
      if(insertAt == -1) {
        insertAt = this.heightSlices.Count;
      }
      this.heightSlices.Insert(insertAt, new Point(left, bottom));
      if(right < this.packingAreaWidth) {
        this.heightSlices.Insert(insertAt + 1, new Point(right, heightAtRight));
      }
    }

    /// <summary>Width of the packing area</summary>
    private int packingAreaWidth;
    /// <summary>Height of the packing area</summary>
    private int packingAreaHeight;
    /// <summary>Start and height of each slice of the skyline, ordered from left to right</summary>
    private List<Point> heightSlices = new List<Point>();

  }

}
