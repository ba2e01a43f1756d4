using UnityEngine;

using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Utilities {
  class MathUtils {
    /// <summary>
    /// Treats both as infinite lines. Parallel lines return none, using an exact zero test. For
    /// example (0,0)-(2,2) and (0,2)-(2,0) give delta -8 and the point (1,1).
    /// </summary>
    public static Option<Vector2> LineIntersectionPoint(Vector2 ps1, Vector2 pe1, Vector2 ps2, Vector2 pe2) {
      // Get A,B,C of first line - points : ps1 to pe1
      float A1 = pe1.y-ps1.y;
      float B1 = ps1.x-pe1.x;
      float C1 = A1*ps1.x+B1*ps1.y;

      // Get A,B,C of second line - points : ps2 to pe2
      float A2 = pe2.y-ps2.y;
      float B2 = ps2.x-pe2.x;
      float C2 = A2*ps2.x+B2*ps2.y;

      // Get delta and check if the lines are parallel
      float delta = A1*B2 - A2*B1;
      if(delta == 0) return F.none<Vector2>();

      // now return the Vector2 intersection point
      return F.some(new Vector2(
        (B2*C1 - B1*C2)/delta,
        (A1*C2 - A2*C1)/delta
      ));
    }

    /// <summary>
    /// Lines are infinite. When d is zero (parallel, or a zero direction), both outputs stay zero
    /// and false is returned.
    /// </summary>
    public static bool ClosestPointsOnTwoLines(out Vector3 closestPointLine1, out Vector3 closestPointLine2, Vector3 linePoint1, Vector3 lineVec1, Vector3 linePoint2, Vector3 lineVec2){
      closestPointLine1 = Vector3.zero;
      closestPointLine2 = Vector3.zero;

      float a = Vector3.Dot(lineVec1, lineVec1);
      float b = Vector3.Dot(lineVec1, lineVec2);
      float e = Vector3.Dot(lineVec2, lineVec2);

      float d = a*e - b*b;

      //lines are not parallel
      if(d != 0.0f){
        Vector3 r = linePoint1 - linePoint2;
        float c = Vector3.Dot(lineVec1, r);
        float f = Vector3.Dot(lineVec2, r);

        // s and t are the distances along each direction to the closest points, measured in units
        // of the given vectors.
        float s = (b*f - c*e) / d;
        float t = (a*f - c*b) / d;

        closestPointLine1 = linePoint1 + lineVec1 * s;
        closestPointLine2 = linePoint2 + lineVec2 * t;

        return true;
      } else{
        return false;
      }
    }

    /// <summary>
    /// Returns 0 when the point is within the segment, 2 beyond linePoint2 and 1 otherwise. Only
    /// direction and distance are tested, so the point is assumed to lie on the line.
    /// </summary>
    public static int PointOnWhichSideOfLineSegment(Vector3 linePoint1, Vector3 linePoint2, Vector3 point){
      Vector3 lineVec = linePoint2 - linePoint1;
      Vector3 pointVec = point - linePoint1;

      float dot = Vector3.Dot(pointVec, lineVec);

      //point is on side of linePoint2, compared to linePoint1
      if(dot > 0){
        //point is on the line segment
        if(pointVec.magnitude <= lineVec.magnitude){
          return 0;
        }
        //point is not on the line segment and it is on the side of linePoint2
        else{
          return 2;
        }
      }
      //Point is not on side of linePoint2, compared to linePoint1.
      //Point is not on the line segment and it is on the side of linePoint1.
      else{
        return 1;
      }
    }

    public static bool AreLineSegmentsCrossing(Vector3 pointA1, Vector3 pointA2, Vector3 pointB1, Vector3 pointB2){
      Vector3 lineVecA = pointA2 - pointA1;
      Vector3 lineVecB = pointB2 - pointB1;

      Vector3 closestPointA;
      Vector3 closestPointB;

      int sideA;
      int sideB;

      //get the closest points on the lines, which have the shortest distance between each other
      bool notParallel = ClosestPointsOnTwoLines(out closestPointA, out closestPointB, pointA1, lineVecA.normalized, pointB1, lineVecB.normalized);
      if (!notParallel){
        return false;
      }

      //for both line segments, get on which side of the line segment the closest points are
      sideA = PointOnWhichSideOfLineSegment(pointA1, pointA2, closestPointA);
      sideB = PointOnWhichSideOfLineSegment(pointB1, pointB2, closestPointB);

      //if both closest points are on the line segments, the line segments are closest to another on their medium
      //sections (between their end points), which means they are crossing
      if (sideA == 0 && sideB == 0){
        return true;
      } else{
        return false;
      }
    }
  }
}
