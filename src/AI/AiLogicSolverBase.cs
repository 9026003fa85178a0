namespace AI {
    public abstract class AiLogicSolverBase {
        /// <summary>
        /// Set once by the constructor and available to subclasses.
        /// </summary>
        protected AIBase data;
        public AiLogicSolverBase (AIBase data) {
            this.data = data;
        }
        /// <summary>
        /// Yields nothing by default, so enumerating it ends at once; subclasses override this.
        /// </summary>
        virtual public System.Collections.IEnumerator Solve () {
            yield break;
        }
    }
}
