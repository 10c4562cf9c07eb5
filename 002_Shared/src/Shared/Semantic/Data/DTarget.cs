using System;
using System.Text;

namespace Shared.Semantic.Data
{
    /// <summary>
    /// Texture target that saves its geometry identifier as a reference string instead of as its
    /// own ID.
    /// </summary>
    [Serializable]
    public class DTarget : DGml, ITarget, IGml, IProperty
    {
        internal string _ref;

        public DTarget(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            _ref = info.GetString("Ref");
        }

        public DTarget()
        {

        }

        IGeometry content;

        public IGeometry Geometry
        {
            get { return content; }
            set { content = value; }
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Moves the ID into _ref and clears it before the base call, so the base writes a null
            // ID; the ID is put back after the base call.
            _ref = this.ID;

            this.ID = null;

            try
            {
                base.GetObjectData(info, context);
            }
            finally
            {
                this.ID = _ref;
            }


            info.AddValue("Ref", _ref);
        }
    }
}
