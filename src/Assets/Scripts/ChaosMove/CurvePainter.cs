using UnityEngine;

/// <summary>
/// Draws gizmos for the same vertex layout that BezierTest follows.
/// </summary>
public class CurvePainter : MonoBehaviour
{
    public Transform[] Vertices;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.grey;

        for (int i = 0; i < Vertices.Length - 1; i++)
        {
           Gizmos.DrawLine(Vertices[i].position, Vertices[i + 1].position);
        }

        for (int i = 0; i < Vertices.Length; i++)
        {
            // Every third vertex is a curve end point, drawn as a larger yellow sphere. The others
            // are handles, drawn green.
            if (i % 3 == 0)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(Vertices[i].position, .16f);
            }
            else
            {
                Gizmos.color = Color.green;
                Gizmos.DrawSphere(Vertices[i].position, .14f);
            }    
        }

        // Рисуем кривые между контрольными точками
        Gizmos.color = Color.red;
        const int segmentsCount = 20;    // Количество отезков между контрольными точками
        // Needs at least one vertex. beginP carries over between curves, so consecutive curves
        // join into one polyline.
        Vector3 beginP = Vertices[0].position; // Начальная точка отрезка


        // Counts only complete curves. For example, 7 vertices give (7-1)/3 = 2, and leftover
        // vertices draw no curve.
        for (int b = 0; b < (Vertices.Length - 1) / 3;
                b++)  // Цикл по количеству кривых (четвёрок точек)
        {
            // i runs to segmentsCount inclusive, giving 21 points per curve. The i = 0 point
            // repeats the previous end, so that line has zero length.
            for (int i = 0; i <= segmentsCount;
                        i++) // Цикл по количеству точек для каждой кривой
            {
                float time = (float)i / segmentsCount; // Время
                Vector3 endP = Bezier.GetPoint(Vertices[3 * b].position,
                                        Vertices[3 * b + 1].position,
                                        Vertices[3 * b + 2].position,
                                        Vertices[3 * b + 3].position, time);
                Gizmos.DrawLine(beginP, endP); // Рисуем отрезок кривой
                beginP = endP;       // Конец текущего отрезка становится началом
                                     // следующего
            }
        }
    }
}
