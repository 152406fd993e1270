/*
 * Tracks occupied tiles in a flat boolean grid of 25 height layers by width by height, and
 * converts between world positions and tile coordinates. Height levels are signed around zero and
 * are shifted by (25-1)/2 = 12 before being stored. World y carries an offset of 50, which
 * getTilexyz removes and getPositionFromTile adds back.
 */
using UnityEngine;

public class Board {
	
	public	bool[] board_matrix;

	private int		_width;
	private int 	_height;
	private int 	_up;
	private int 	_maxUp;

	private int 	tile_size;
	private int 	tile_up;

	public Board(int width, int height, int up, int t_size)
	{
		_width 	= width;
		_height	= height;
		_up		= up;

		tile_size	= t_size;
		tile_up		= 25;

		_maxUp	= 25;

		// The layout is layer*height*width + z*width + x; for example, width 10 and height 8 give
		// 25*80 = 2000 cells.
		board_matrix = new bool[_maxUp * _width * _height];
	}

	public	int		getHeight(){
		return (_height);
	}
	
	public	int		getWidth(){
		return (_width);
	}
	
	public	int		getUpMin(bool limit = false){
		if(limit == true)
		{
			// With limit set, returns the largest signed level; _maxUp 25 gives 12.
			return (_up-1)/2;
		}
		return (_up);
	}
	
	public	int		getUpMax(bool limit = false){
		if(limit == true)
		{
			return (_maxUp-1)/2;
		}
		return (_maxUp);
	}
	
	public	int		getTileSize(){
		return (tile_size);
	}
	
	public	int		getTileUpSize(){
		return (tile_up);
	}

	public	void	ClearBoard()
	{
		System.Array.Clear (board_matrix, 0, board_matrix.Length);
	}

	public	Vector3		getTilexyz(Vector3 position)
	{
		// Removes the 50 offset first. For example, with tile_size 100, position (250, 100, 430)
		// gives column 2, level (100-50)/25 = 2 and row 4.
		position.y -= 50;
		
		int column = Mathf.FloorToInt(position.x) / tile_size;
		int row = Mathf.FloorToInt(position.z / tile_size);
		
		int heightLevel = Mathf.FloorToInt(position.y / tile_up);
		
		return(new Vector3(column, heightLevel, row));
	} 



	public	void	setUsed(Vector3 tilePos, bool b)
	{
		// Shifts the signed level into the stored range, so levels -12..12 map to layers 0..24.
		tilePos.y = ConvertHeightToZeroRange((int)tilePos.y);
		int index = ((int)tilePos.y * _height * _width + (int)tilePos.z * _width + (int)tilePos.x);

		if(tilePos.y >= _maxUp || tilePos.y < 0)
			return;

		board_matrix[index] = b;
	}
	
	public	bool	getUsed(Vector3 tilePos)
	{
		tilePos.y = ConvertHeightToZeroRange((int)tilePos.y);
		// Levels outside the stored layers read as unused instead of being looked up.
		if(tilePos.y >= _maxUp || tilePos.y < 0)
			return false;

		int index = ((int)tilePos.y * _height * _width + (int)tilePos.z * _width + (int)tilePos.x);
		
		return board_matrix[index];
	}
	
	public	Vector3	getCenterPosition()
	{
		int	x = (_width/2);
		int z = (_height/2);
		
		Vector3 pos = new Vector3(x * tile_size, 50, z * tile_size);
		// Only x gets an extra half tile; z stays on the tile edge.
		pos.x += tile_size/2;

		return pos;
	}	


	public	Vector3		getPositionFromTile(Vector3 posTile)
	{
		Vector3 pos = posTile;
		pos.x *= tile_size;
		pos.y *= tile_up;
		pos.z *= tile_size;
		// Adds back the offset that getTilexyz subtracts, so the two conversions undo each other
		// for y.
		pos.y += 50;

		return pos;
	}

	public	int	ConvertHeightToZeroRange(int value)
	{
		return (value + ((_maxUp-1)/2));
	}

	public	int	UnconvertHeightToZeroRange(int value)
	{
		return (value - ((_maxUp-1)/2));
	}
}
