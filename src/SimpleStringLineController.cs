/*
 * Draws a line as a springy string: child transforms act as nodes that, on each physics step, are
 * pulled toward evenly spaced points between the two end dots while keeping some of their previous
 * motion. Each frame the end dots and node positions are joined into a spline drawn at z = -1.
 * When an active line is touched by a qualifying simple enemy, every node gets a push that bends
 * the string away from that enemy.
 */
using System;
using System.Collections.Generic;
using Vectrosity;
using UnityEngine;

public class SimpleStringLineController : LineController
{
    private const float forceSize = 0.01f;
    NodeWithPos[] nodes;

    public SimpleStringLineController() : base()
    {

    }

    private NodeWithPos[] Nodes
    {
        get
        {
            if (nodes == null)
            {
                // Built once on first use from all transforms under this object except its own, in
                // the order GetComponentsInChildren returns them.
                List<Transform> nodeTrans = new List<Transform>(GetComponentsInChildren<Transform>());
                nodeTrans.Remove(this.transform);
                List<NodeWithPos> nodesToInit = new List<NodeWithPos>();
                foreach (Transform t in nodeTrans)
                {
                    nodesToInit.Add(new NodeWithPos(t, t.position));
                }
                nodes = nodesToInit.ToArray();
            }
            return nodes;
        }
    }

    private class NodeWithPos
    {
        private const float oldAffection = 0.6f;
        private const float maxDelta = 0.4f;
        private const float forceStability = 0.98f;
        private Transform transform;
        private Vector3 targetPos;
        private Vector3 pos;
        private Vector3 oldPos;
        private Vector3 force;
        public NodeWithPos(Transform node, Vector3 pos)
        {
            this.transform = node;
            this.pos = pos;
            oldPos = pos;
        }

        public void Initialize(Vector3 pos)
        {
            oldPos = pos;
            this.pos = pos;
            targetPos = pos;
            transform.position = pos;
        }

        public String Name
        {
            get
            {
                return transform.name;
            }
        }

        public void SetTargetPos(Vector3 target)
        {
            targetPos = target;
        }

        public void Iterate()
        {
            Vector3 previous = pos;
            // Adds the last step's movement, then mixes 60% of that with 40% of the target plus
            // the decaying push.
            pos += pos - oldPos;

            pos = oldAffection * pos + (1f - oldAffection) * targetPos + force;

            oldPos = previous;

            // The push loses 2% per step, so it fades over many steps instead of at once.
            force *= forceStability;
            // Example: a node at 0 with no motion and target 1 mixes to 0.4, which is 0.6 from the
            // target, so it is clamped to 0.6.
            if ((targetPos - pos).magnitude > maxDelta)
            {
                pos = targetPos + maxDelta * (pos - targetPos).normalized;
            }
            transform.position = pos;
        }

        public Vector3 Pos
        {
            get
            {
                return pos;
            }
        }

        public void AddForce(Vector3 force)
        {
            this.force += force;
        }
    }

    

    protected override void Awake()
    {
        base.Awake();
        // Sized from the node count plus the two end points; the list itself starts empty.
        var line_pos = new List<Vector3>(10 * Nodes.Length + 2);
        line = new VectorLine("Spline", line_pos, lineMaterial.mainTexture, widthLine);
        line.material = lineMaterial;
       
    }

    public override void InitFromWorld(Vector2 start, WorldController worldIn)
    {
        base.InitFromWorld(start, worldIn);

        for (int i = 0; i < Nodes.Length; i++)
        {
            NodeWithPos n = Nodes[i];
            n.Initialize(new Vector3(start.x, start.y, -1));
        }

        // One slot per node plus the start and end dots.
        points3 = new Vector3[Nodes.Length + 2];
    }

    public void FixedUpdate()
    {
        float floatCount = (1f * Nodes.Length);
        for (int i = 0; i < Nodes.Length; i++)
        {
            NodeWithPos n = Nodes[i];
            float floatI = 1f * i;
            // With 3 nodes the coefficients are 1/4, 2/4 and 3/4, so nodes sit between the ends
            // and never on them.
            float coefStart = (floatI + 1) / (floatCount + 1);
            Vector3 newTarget = coefStart * (Vector3)DotEnd + (1 - coefStart) * (Vector3)DotStart;
            n.SetTargetPos(newTarget);
            n.Iterate();
        }
    }

    

    Vector3[] points3;
    protected override void Update()
    {
        logicUpdate();


        if (line == null)
        {
            return;
        }

        points3[0] = (Vector3)DotStart;
        points3[points3.Length - 1] = (Vector3)DotEnd;

        for (int i = 0; i < Nodes.Length; i++)
        {
            NodeWithPos n = Nodes[i];
            points3[i + 1] = n.Pos;
        }



        // Flattens every point to z = -1, the same depth the nodes were initialised at.
        for (int i = 0; i < points3.Length; i++)
        {
            Vector3 v = points3[i];
            v.z = -1;
            points3[i] = v;
        }

        line.MakeSpline(points3);
        line.Draw3D();
    }

    public override void DestroySelf()
    {
        base.DestroySelf();
    }

    protected void OnTriggerEnter2D(Collider2D coll)
    {
        base.OnTriggerEnter2D(coll);
        if (State.NowState != LineStateName.active)
        {
            return;
        }
        var enemy = coll.gameObject.GetComponent<EnemyController>();
        if (enemy != null && enemy.myType == EnemyController.TypeOfEnemy.Simple && ! enemy.isCloseTotheTargetedWorldInLine(this))
        {
            
            // Example: a line from (0,0) to (2,0) with an enemy at (1,1) gives normal (0,2) and
            // dot -2, so the normal flips and each node is pushed by (0,-0.01), away from the
            // enemy.
            Vector2 lineDir = (DotEnd - DotStart);
            Vector2 normDir = new Vector2(-lineDir.y, lineDir.x);
            Vector2 pointDir = 0.5f * (DotStart + DotEnd) - (Vector2)enemy.transform.position;
            if (Vector2.Dot(normDir, pointDir) < 0)
            {
                normDir = -normDir;
            }

            Vector2 forceInc = (forceSize)*normDir.normalized;
            foreach(NodeWithPos n in nodes)
            {
                n.AddForce(forceInc);
            }
        }
    }

    
}
