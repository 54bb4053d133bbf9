/*
 * Maps a cursor position on a roulette-style betting table to the cells a bet would cover, draws
 * highlight tiles over those cells and derives a payout multiplier from how many there are. The
 * constructor precomputes tableRects, a set of center-based rectangles for the zero cell, a 9-line
 * by 3-column number grid, three row selectors, three column selectors and four odds sections.
 * UpdateCoverage is the entry point: it clears the previous state, picks the first region that
 * contains the point and lets that region's handler flag cells in coin_bets and set
 * markerPosition. It then spawns one tile per flagged cell, maps the tile count to betOdds and
 * passes that value to RouletteTable. StartTileTweenColor and StopTileTweenColor act on whatever
 * tiles the last update created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BetCoverage : MonoBehaviour
{
	private const int NUMBER_NUM = 28;
	public GameObject coveragePrefab;
	public List<GameObject> coverageTiles;
	/// <summary>
	/// Where the bet marker should sit; each region handler sets it, and a position outside every
	/// region leaves it as Reset found it.
	/// </summary>
	public Vector2 markerPosition;
	/// <summary>
	/// Index 0 is the zero cell and indices 1 to 27 are the grid cells, so the row, column and odds
	/// rects in tableRects never get a flag here.
	/// </summary>
	public bool[] coin_bets;
	public bool validPosition;
	/// <summary>
	/// Holds the multiplier chosen from the tile count in UpdateCoverage.
	/// </summary>
	public int betOdds;
	/// <summary>
	/// Every rect here stores its center in x and y rather than a corner; isInsideRect, AddTile and
	/// the marker math all depend on that.
	/// </summary>
	private static readonly Rect zeroRect = new Rect(398f, 843f, 440f, 44f);
	/// <summary>
	/// Spans y 226 to 822 and so touches zeroRect (821 to 865); UpdateCoverage tests zero first, so
	/// the shared strip counts as zero.
	/// </summary>
	private static readonly Rect numberRect = new Rect(398f, 524f, 440f, 596f);
	private static readonly Rect rowRect = new Rect(138f, 524f, 80f, 596f);
	private static readonly Rect columnRect = new Rect(398f, 202f, 440f, 46f);
	private static readonly Rect oddsRect = new Rect(58f, 524f, 80f, 596f);
	/// <summary>
	/// Layout: 0 zero, 1 to 27 grid cells, 28 to 30 rows, 31 to 33 columns, 34 to 37 odds sections.
	/// </summary>
	public readonly Rect[] tableRects;

	public BetCoverage()
	{
		this.coverageTiles = new List<GameObject>();
		this.markerPosition = new Vector2(0f, 0f);
		this.coin_bets = new bool[28];
		this.betOdds = 1;
		Rect[] rects = new Rect[38];
		rects[0] = new Rect(BetCoverage.zeroRect.x, BetCoverage.zeroRect.y, BetCoverage.zeroRect.width, BetCoverage.zeroRect.height);
		float cellWidth = BetCoverage.numberRect.width / 3f;
		float cellHeight = BetCoverage.numberRect.height / 9f;
		for (int line = 0; line < 9; line++)
		{
			for (int column = 0; column < 3; column++)
			{
				rects[1 + line * 3 + column] = new Rect(BetCoverage.numberRect.x + cellWidth * (column - 1), BetCoverage.numberRect.y - cellHeight * (line - 4), cellWidth, cellHeight);
			}
		}
		float rowHeight = BetCoverage.rowRect.height / 3f;
		for (int row = 0; row < 3; row++)
		{
			// Row 0 is the top third, because subtracting rowHeight × (row − 1) moves the center
			// up for row 0.
			rects[28 + row] = new Rect(BetCoverage.rowRect.x, BetCoverage.rowRect.y - rowHeight * (row - 1), BetCoverage.rowRect.width, rowHeight);
		}
		float columnWidth = BetCoverage.columnRect.width / 3f;
		for (int column = 0; column < 3; column++)
		{
			rects[31 + column] = new Rect(BetCoverage.columnRect.x + columnWidth * (column - 1), BetCoverage.columnRect.y, columnWidth, BetCoverage.columnRect.height);
		}
		float oddsHeight = BetCoverage.oddsRect.height / 4f;
		for (int section = 0; section < 4; section++)
		{
			// Offsetting by section − 1.5 centers the four bands, so section 0 is at y ≈ 747.5 and
			// section 3 at ≈ 300.5.
			rects[34 + section] = new Rect(BetCoverage.oddsRect.x, BetCoverage.oddsRect.y - oddsHeight * (section - 1.5f), BetCoverage.oddsRect.width, oddsHeight);
		}
		this.tableRects = rects;
	}

	private bool isInsideRect(Vector2 _Pos, Rect _Rect)
	{
		// Uses half extents because the rects are center-based; all four edges count as inside.
		return _Pos[0] >= _Rect.x - _Rect.width / 2f && _Pos[0] <= _Rect.x + _Rect.width / 2f && _Pos[1] >= _Rect.y - _Rect.height / 2f && _Pos[1] <= _Rect.y + _Rect.height / 2f;
	}

	public void Reset()
	{
		for (int i = 0; i < this.coin_bets.Length; i++)
		{
			this.coin_bets[i] = false;
		}
		foreach (GameObject current in this.coverageTiles)
		{
			UnityEngine.Object.Destroy(current);
		}
		this.coverageTiles.Clear();
		this.coverageTiles.TrimExcess();
	}

	public void StartTileTweenColor()
	{
		foreach (GameObject current in this.coverageTiles)
		{
			current.GetComponent<TweenColor>().Play(true);
		}
	}

	public void StopTileTweenColor()
	{
		foreach (GameObject current in this.coverageTiles)
		{
			current.GetComponent<TweenColor>().Reset();
			current.GetComponent<TweenColor>().SetEnable(false);
		}
	}

	private void AddTile(Rect _Rect)
	{
		GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.coveragePrefab, Vector3.zero, Quaternion.identity);
		gameObject.transform.parent = base.transform;
		gameObject.transform.localPosition = new Vector3(_Rect.x, _Rect.y, -10f);
		gameObject.transform.localScale = new Vector3(_Rect.width, _Rect.height, 1f);
		this.coverageTiles.Add(gameObject);
	}

	public int UpdateCoverage(Vector2 _Pos, bool playMoveSe)
	{
		// The snapshot lets the cursor sound play only when the covered set actually changes.
		bool[] previousBets = (bool[])this.coin_bets.Clone();
		// Must run before the handlers, because they only ever set flags to true and never clear
		// them.
		this.Reset();
		if (this.isInsideRect(_Pos, BetCoverage.zeroRect))
		{
			this.UpdateCoverageInZeroRect(_Pos);
		}
		else if (this.isInsideRect(_Pos, BetCoverage.rowRect))
		{
			this.UpdateCoverageInRowRect(_Pos);
		}
		else if (this.isInsideRect(_Pos, BetCoverage.columnRect))
		{
			this.UpdateCoverageInColumnRect(_Pos);
		}
		else if (this.isInsideRect(_Pos, BetCoverage.oddsRect))
		{
			this.UpdateCoverageInOddsRect(_Pos);
		}
		else if (this.isInsideRect(_Pos, BetCoverage.numberRect))
		{
			this.UpdateCoverageInNumberRect(_Pos);
		}
		this.validPosition = false;
		foreach (bool bet in this.coin_bets)
		{
			if (bet)
			{
				this.validPosition = true;
				break;
			}
		}
		// Tiles come only from indices 0 to 27, so every tile covers either zero or a grid cell.
		for (int j = 0; j < this.coin_bets.Length; j++)
		{
			if (this.coin_bets[j])
			{
				this.AddTile(this.tableRects[j]);
			}
		}
		switch (this.coverageTiles.Count)
		{
		case 0:
			this.betOdds = 0;
			break;
		case 1:
			this.betOdds = 28;
			break;
		case 2:
			this.betOdds = 14;
			break;
		case 3:
			this.betOdds = 8;
			break;
		case 4:
			this.betOdds = 7;
			break;
		case 6:
			this.betOdds = 5;
			break;
		case 9:
			this.betOdds = 3;
			break;
		default:
			this.betOdds = 2;
			break;
		}
		RouletteTable.Instance.magunitude = this.betOdds;
		if (playMoveSe && this.validPosition)
		{
			for (int k = 0; k < this.coin_bets.Length; k++)
			{
				if (this.coin_bets[k] != previousBets[k])
				{
					RouletteSeCall.Play(RouletteSeCall.RouletteSeId.ROU_CURSOR);
					break;
				}
			}
		}
		// Zero means the position covered nothing.
		return this.coverageTiles.Count;
	}

	private void UpdateCoverageInZeroRect(Vector2 _Pos)
	{
		this.coin_bets[0] = true;
		this.markerPosition = new Vector2(BetCoverage.zeroRect.x, BetCoverage.zeroRect.y);
	}

	private void UpdateCoverageInRowRect(Vector2 _Pos)
	{
		// Ratio runs from 0 at the top edge to 1 at the bottom, so a larger index means lower on
		// the table.
		float ratio = (BetCoverage.rowRect.y + BetCoverage.rowRect.height / 2f - _Pos.y) / BetCoverage.rowRect.height;
		int rowIndex = (int)(3f * ratio);
		if (_Pos.x < BetCoverage.rowRect.x)
		{
			for (int i = 0; i < 9; i++)
			{
				this.SetCheckedCoinBets(1 + rowIndex * 9 + i);
			}
			this.markerPosition = new Vector2(this.tableRects[28 + rowIndex].x - 2f, this.tableRects[28 + rowIndex].y);
			return;
		}
		// The right half works per grid line, and the fractional position inside that line picks
		// an edge in its top or bottom 20%.
		ratio = (BetCoverage.rowRect.y + BetCoverage.rowRect.height / 2f - _Pos.y) / BetCoverage.rowRect.height;
		int lineIndex = (int)(9f * ratio);
		ratio = (ratio - lineIndex * 0.11111111f) * 9f;
		int edge = 0;
		if (ratio < 0.2f)
		{
			edge = -1;
		}
		if (ratio > 0.8f)
		{
			edge = 1;
		}
		for (int j = 0; j < 3; j++)
		{
			this.SetCheckedCoinBets(1 + lineIndex * 3 + j);
		}
		if (edge == -1)
		{
			if (lineIndex > 0)
			{
				for (int k = 0; k < 3; k++)
				{
					this.SetCheckedCoinBets(1 + (lineIndex - 1) * 3 + k);
				}
			}
			else
			{
				for (int l = 0; l < 3; l++)
				{
					this.SetCheckedCoinBets(0);
				}
			}
		}
		if (lineIndex < 8 && edge == 1)
		{
			for (int m = 0; m < 3; m++)
			{
				this.SetCheckedCoinBets(1 + (lineIndex + 1) * 3 + m);
			}
		}
		// The marker starts at the average of the covered centers, but its x is then pinned to the
		// right edge of rowRect, at 178.
		this.markerPosition = new Vector2(0f, 0f);
		int count = 0;
		for (int n = 0; n < this.coin_bets.Length; n++)
		{
			if (this.coin_bets[n])
			{
				count++;
				this.markerPosition += new Vector2(this.tableRects[n].x, this.tableRects[n].y);
			}
		}
		this.markerPosition /= count;
		this.markerPosition.x = BetCoverage.rowRect.x + BetCoverage.rowRect.width / 2f;
		// The line-0-plus-zero case instead pins the marker just inside the top-right corner of
		// rowRect, at (177, 821).
		if (lineIndex == 0 && edge == -1)
		{
			this.markerPosition = new Vector2(BetCoverage.rowRect.x + BetCoverage.rowRect.width / 2f - 1f, BetCoverage.rowRect.y + BetCoverage.rowRect.height / 2f - 1f);
		}
		// A single line, with three cells, shifts the marker 1 to the left; every other case
		// shifts it 6.
		if (count == 3)
		{
			this.markerPosition.x = this.markerPosition.x - 1f;
			return;
		}
		this.markerPosition.x = this.markerPosition.x - 6f;
	}

	private void UpdateCoverageInColumnRect(Vector2 _Pos)
	{
		// Ratio runs from 0 at the left edge; column 2, for example, flags indices 3, 6, … 27.
		float ratio = (_Pos.x - (BetCoverage.columnRect.x - BetCoverage.columnRect.width / 2f)) / BetCoverage.columnRect.width;
		int column = (int)(3f * ratio);
		for (int i = 0; i < 9; i++)
		{
			this.SetCheckedCoinBets(1 + column + i * 3);
		}
		this.markerPosition = new Vector2(this.tableRects[31 + column].x, this.tableRects[31 + column].y);
	}

	private void UpdateCoverageInOddsRect(Vector2 _Pos)
	{
		// Section 0 is the top band.
		float ratio = (BetCoverage.oddsRect.y + BetCoverage.oddsRect.height / 2f - _Pos.y) / BetCoverage.oddsRect.height;
		int section = (int)(4f * ratio);
		switch (section)
		{
		// Section 0 takes the even indices 2 to 26 (13 cells) and section 3 the odd indices 1 to
		// 27 (14 cells). Sections 1 and 2 swap parity across the bands 1–10, 11–18 and 19–27,
		// giving 14 and 13 cells that complement each other.
		case 0:
			for (int i = 1; i < this.coin_bets.Length; i++)
			{
				if (i % 2 == 0)
				{
					this.SetCheckedCoinBets(i);
				}
			}
			break;
		case 1:
			for (int j = 1; j < this.coin_bets.Length; j++)
			{
				if (j < 11 && j % 2 == 1)
				{
					this.SetCheckedCoinBets(j);
				}
				else if (j >= 11 && j < 19 && j % 2 == 0)
				{
					this.SetCheckedCoinBets(j);
				}
				else if (j >= 19 && j % 2 == 1)
				{
					this.SetCheckedCoinBets(j);
				}
			}
			break;
		case 2:
			for (int k = 1; k < this.coin_bets.Length; k++)
			{
				if (k < 11 && k % 2 == 0)
				{
					this.SetCheckedCoinBets(k);
				}
				else if (k >= 11 && k < 19 && k % 2 == 1)
				{
					this.SetCheckedCoinBets(k);
				}
				else if (k >= 19 && k % 2 == 0)
				{
					this.SetCheckedCoinBets(k);
				}
			}
			break;
		case 3:
			for (int l = 1; l < this.coin_bets.Length; l++)
			{
				if (l % 2 == 1)
				{
					this.SetCheckedCoinBets(l);
				}
			}
			break;
		}
		this.markerPosition = new Vector2(this.tableRects[34 + section].x, this.tableRects[34 + section].y);
	}

	private void UpdateCoverageInNumberRect(Vector2 _Pos)
	{
		// The fractional part within the cell sets edgeX to −1 for its left 20% and +1 for its
		// right 20%.
		float ratioX = (_Pos.x - (BetCoverage.numberRect.x - BetCoverage.numberRect.width / 2f)) / BetCoverage.numberRect.width;
		int column = (int)(3f * ratioX);
		ratioX = (ratioX - column * 0.33333334f) * 3f;
		int edgeX = 0;
		if (ratioX < 0.2f)
		{
			edgeX = -1;
		}
		if (ratioX > 0.8f)
		{
			edgeX = 1;
		}
		float ratioY = (BetCoverage.numberRect.y + BetCoverage.numberRect.height / 2f - _Pos.y) / BetCoverage.numberRect.height;
		int line = (int)(9f * ratioY);
		ratioY = (ratioY - line * 0.11111111f) * 9f;
		int edgeY = 0;
		if (ratioY < 0.2f)
		{
			edgeY = -1;
		}
		if (ratioY > 0.8f)
		{
			edgeY = 1;
		}
		if (line > 0 && edgeY == -1)
		{
			if (column > 0 && edgeX == -1)
			{
				this.SetCheckedCoinBets(1 + (column - 1) + (line - 1) * 3);
			}
			this.SetCheckedCoinBets(1 + column + (line - 1) * 3);
			if (column < 2 && edgeX == 1)
			{
				this.SetCheckedCoinBets(1 + (column + 1) + (line - 1) * 3);
			}
		}
		if (column > 0 && edgeX == -1)
		{
			this.SetCheckedCoinBets(1 + (column - 1) + line * 3);
		}
		this.SetCheckedCoinBets(1 + column + line * 3);
		if (column < 2 && edgeX == 1)
		{
			this.SetCheckedCoinBets(1 + (column + 1) + line * 3);
		}
		if (line < 8 && edgeY == 1)
		{
			if (column > 0 && edgeX == -1)
			{
				this.SetCheckedCoinBets(1 + (column - 1) + (line + 1) * 3);
			}
			this.SetCheckedCoinBets(1 + column + (line + 1) * 3);
			if (column < 2 && edgeX == 1)
			{
				this.SetCheckedCoinBets(1 + (column + 1) + (line + 1) * 3);
			}
		}
		// The average is taken before zero is added, so zero's center does not pull on it.
		this.markerPosition = new Vector2(0f, 0f);
		int count = 0;
		for (int i = 0; i < this.coin_bets.Length; i++)
		{
			if (this.coin_bets[i])
			{
				count++;
				this.markerPosition += new Vector2(this.tableRects[i].x, this.tableRects[i].y);
			}
		}
		this.markerPosition /= count;
		if (line == 0 && edgeY == -1)
		{
			this.coin_bets[0] = true;
			this.markerPosition.y = (this.markerPosition.y + BetCoverage.zeroRect.y) * 0.5f;
		}
	}

	/// <summary>
	/// Out-of-range indices are ignored, so the handlers can compute neighbor indices without
	/// checking bounds themselves.
	/// </summary>
	private void SetCheckedCoinBets(int index)
	{
		if (index < 0 || this.coin_bets.Length <= index)
		{
			return;
		}
		this.coin_bets[index] = true;
	}
}
