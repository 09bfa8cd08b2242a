using UnityEngine;
using System.Collections.Generic;
using DopplerInteractive.TidyTileMapper.Utilities;

/// <summary>
/// Moves a moving block's child cell by cell, speed cells a second: along patrolAxis blocksInPlus
/// cells one way and blocksInMinus the other, back and forth; when Circular, round a rectangle of
/// blocksInPlus along the axis and blocksInMinus across it. x and y are the cell it is in (the
/// parent block's cell plus its offset; rows grow downward), kept reserved.
/// </summary>
public class OCDPatrollingEntity : PatrollingEntity {

	public BlockMap parentMap;
	public OrientedBlock parentBlock;
	public bool Circular;
	public int blocksInPlus;
	public int blocksInMinus;
	public float speed = 1f;
	public int x, y;

	private List<Vector3> path = new List<Vector3>();
	private int step;
	private float progress;
	private Vector3 startPosition;

	public void SetStartMoving(bool start)
	{
		isMoving = start;
		startPosition = transform.localPosition;
		Vector3 along = patrolAxis == PatrolAxis.Horizontal ? Vector3.right : Vector3.up;
		Vector3 across = new Vector3(along.y, along.x, 0);
		path.Clear();
		path.Add(Vector3.zero);
		AddLeg(along, blocksInPlus);
		AddLeg(Circular ? across : -along, Circular ? blocksInMinus : blocksInPlus);
		AddLeg(-along, Circular ? blocksInPlus : blocksInMinus);
		AddLeg(Circular ? -across : along, blocksInMinus);
		// The last cell is the start again.
		path.RemoveAt(path.Count - 1);
		step = 0;
		progress = 0;
		x = parentBlock.x;
		y = parentBlock.y;
		EntityController.GetInstance().ReserveBlock("Default", new Vector3(x, y, 0));
	}

	void AddLeg(Vector3 direction, int cells)
	{
		for(int i = 0; i < cells; i++)
			path.Add(path[path.Count - 1] + direction);
	}

	// Update is called once per frame
	void Update () {
		if(!isMoving || path.Count < 2)
			return;
		progress += Time.deltaTime * speed;
		if(progress >= 1){
			progress -= 1;
			step = (step + 1) % path.Count;
		}
		Vector3 from = path[step];
		Vector3 to = path[(step + 1) % path.Count];
		Vector3 offset = Vector3.Lerp(from, to, progress);
		transform.localPosition = startPosition + new Vector3(offset.x, -offset.y, 0) * parentMap.tileSize;

		Vector3 cell = progress < 0.5f ? from : to;
		if(parentBlock.x + (int)cell.x != x || parentBlock.y + (int)cell.y != y){
			EntityController.GetInstance().UnreserveBlock("Default", new Vector3(x, y, 0));
			x = parentBlock.x + (int)cell.x;
			y = parentBlock.y + (int)cell.y;
			EntityController.GetInstance().ReserveBlock("Default", new Vector3(x, y, 0));
		}
	}

	void OnDestroy () {
		if(isMoving)
			EntityController.GetInstance().UnreserveBlock("Default", new Vector3(x, y, 0));
	}
}
