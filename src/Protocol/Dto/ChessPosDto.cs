/*
 * Board cell of one move; WQZControl casts each world coordinate to int.
 */
using System;

namespace Protocol.Dto.MapDto
{
    /// <summary>
    /// 落子位置
    /// </summary>
    [Serializable]
    public class ChessPosDto
    {
        public int x;
        public int y;
    }
}
