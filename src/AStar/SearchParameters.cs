using UnityEngine;

namespace AStar
{
    public class SearchParameters
    {
        public int[] // - Store location as an array [ X,  Y]
            StartLocation { get; set; }

        public int[] // - Store location as an array [ X,  Y]
            EndLocation { get; set; }

        public bool[,] // - Store walkable map
            Map { get; set; }

        //====================================================
        //             ↓ CONSTRUCTOR FOR STARTING A NEW SEARCH
        //====================================================
        public SearchParameters(int[] startPos, int[] endPos, int[,] mapData)
        {
            // Both positions must hold exactly an X and a Y. On failure the error is recorded and
            // every property stays null, so callers must check before searching.
            if (startPos.Length != 2 || endPos.Length != 2)
            {
                ManagerDebug.RecordError(string.Format("Tiles are missing (pathfinding)!"));
                return;
            }

            StartLocation = startPos;
            EndLocation = endPos;
            // The bool map copies the size of mapData, so each [x, y] lines up with the same tile.
            Map = new bool[mapData.GetLength(0), mapData.GetLength(1)]; //- initializing a vector2 bool array for navigable nodes

            //Clamp self...
            EndLocation[0] = Mathf.Clamp(EndLocation[0], 0, mapData.GetLength(0) - 1);
            EndLocation[1] = Mathf.Clamp(EndLocation[1], 0, mapData.GetLength(1) - 1);

            for (int x = 0; x < Map.GetLength(0); x++)
            {
                for (int y = 0; y < Map.GetLength(1); y++)

                    //- are there any nodes to navigate? (0 = can pass, 1 or more = cannot)
                    if (mapData[x, y] >= 1) Map[x, y] = false; else Map[x, y] = true;
            }
        }
    }
}
