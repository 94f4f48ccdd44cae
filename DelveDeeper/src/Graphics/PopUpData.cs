/*
 * Keeps faces and statements in two separate first-in, first-out queues that a pop-up takes from
 * one item at a time. Each getter returns a marker value instead of throwing when its queue is
 * empty.
 */
using System.Collections.Generic;

namespace DelveDeeper.Graphics
{
    public class PopUpData
    {
        Queue<FaceType> faceTypes;
        Queue<string> statements;

        public PopUpData()
        {
            this.faceTypes = new Queue<FaceType>();
            this.statements = new Queue<string>();
        }

        public void AddFace(FaceType face)
        {
            this.faceTypes.Enqueue(face);
        }
        public void AddStatement(string statement)
        {
            this.statements.Enqueue(statement);
        }

        public FaceType GetFace()
        {
            if (this.faceTypes.Count > 0)
            {
                return this.faceTypes.Dequeue();
            }
            // DONE doubles as the empty marker, so a queued DONE cannot be told apart from an
            // empty queue.
            return FaceType.DONE;
        }

        public string GetStatement()
        {
            if (this.statements.Count > 0)
            {
                return this.statements.Dequeue();
            }
            return null;
        }
    }
}
