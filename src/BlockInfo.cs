/*
 * Sets up a block from its first child when the block starts. The child takes the parent's tag and
 * gets a patrolling component. For the listed tags it also gets a BoxCollider copied from the
 * parent's. If both move counts are zero, the block stays still and the child's patrol is switched
 * off. Otherwise the parent OrientedBlock acts as an empty cell without a collider, and the child
 * patrols across its block map.
 */
using UnityEngine;

public class BlockInfo : MonoBehaviour
{
    public int blockID;
    public string Speed;
    public string NumberOfHits;
    public string Score;
    public string TimeBonus;
    public int MovingRight;
    public int MovingLeft;
    public PatrollingEntity.PatrolAxis patrolAxis;
    public bool Circular = false;
    public BlocksManager.BlockState blockState;
    public GameObject blockChild;

    protected virtual void Start()
    {
        // Needs at least one child; the child takes the parent's tag so that tag checks on it give
        // the same answer as on the parent.
        GameObject child = transform.GetChild(0).gameObject;
        blockChild = child;
        blockChild.tag = gameObject.tag;
        // The component is added by type name; every later GetComponent<OCDPatrollingEntity> call
        // on the child depends on this step.
        child.AddComponent("OCDPatrollingEntity");
        bool bTriggerBlock = gameObject.tag == "PortalBlock" || gameObject.tag == "SpikeBlock" || gameObject.tag == "MagnetMinusObstacle" || 
                             gameObject.tag == "FanObstacle" || gameObject.tag == "ExplosionObstacle" || gameObject.tag == "MagnetPlusObstacle" || 
                             gameObject.tag == "LaserBlock" || gameObject.tag == "MultiBallBlock" || gameObject.tag == "Fire" || 
                             gameObject.tag == "MovingTwo" || gameObject.tag == "GroundBlock" || gameObject.tag == "NormalBlock" || 
                             gameObject.tag == "SwitchBlock" || gameObject.tag == "BladesBlock" || gameObject.tag == "SpikeThrower" || 
                             gameObject.tag == "StickyBlock";
        // Only the listed tags get a child collider, and only if the child has none yet; it copies
        // size, centre and trigger mode from the parent's BoxCollider, which must exist.
        if (bTriggerBlock && child.GetComponent<BoxCollider>() == null)
        {
            child.AddComponent(typeof(BoxCollider));
            BoxCollider boxCollider = child.GetComponent<BoxCollider>();
            BoxCollider parentCollider = transform.GetComponent<BoxCollider>();
            boxCollider.size = parentCollider.size;
            boxCollider.center = parentCollider.center;
            boxCollider.isTrigger = parentCollider.isTrigger;
        }
        // With zero range on both sides the block is static: patrolling is off, a trigger child's
        // collider is disabled, and the parent's own collider stays in use.
        if (MovingLeft == 0 && MovingRight == 0)
        {
            child.GetComponent<OCDPatrollingEntity>().enabled = false;

            if (bTriggerBlock)
            {
                child.GetComponent<BoxCollider>().enabled = false;
            }
        }
        else
        {
            // Moving block: the gameObject must have an OrientedBlock; the parent is marked empty
            // and loses its collider, so only the child collides. MovingRight becomes blocksInPlus
            // and MovingLeft blocksInMinus along patrolAxis.
            OrientedBlock block = gameObject.GetComponent<OrientedBlock>();
            block.actAsEmptyBlock = true;
            block.retainCollider = false;
            gameObject.collider.enabled = false;
            child.GetComponent<OCDPatrollingEntity>().parentMap = block.blockMap;
            child.GetComponent<OCDPatrollingEntity>().parentBlock = block;
            // Every setting is written with isMoving and initializeOnAwake false, and
            // SetStartMoving(true) comes last, once map, block, axis and ranges are in place.
            child.GetComponent<OCDPatrollingEntity>().isMoving = false;
            child.GetComponent<OCDPatrollingEntity>().initializeOnAwake = false;
            child.GetComponent<OCDPatrollingEntity>().patrolAxis = patrolAxis;
            child.GetComponent<OCDPatrollingEntity>().Circular = Circular;
            child.GetComponent<OCDPatrollingEntity>().blocksInPlus = MovingRight;
            child.GetComponent<OCDPatrollingEntity>().blocksInMinus = MovingLeft;
            child.GetComponent<OCDPatrollingEntity>().SetStartMoving(true);
        }
    }
}
