/*
 * Defines serializable appearance data: an appearance with a theme and members, and an abstract
 * member holding targets and a front flag. A target's geometry is not stored directly; a
 * deserialized member subscribes to the BuildingWrapper's afterDesrialisation event, whose handler
 * resolves each target's reference string through the wrapper's idList. That resolution happens
 * only when InvokeAfterDeserialisation raises the event, and the subscriber list is cleared
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Shared.Classes;
using GeoVector3 = MelnoNo.Shared.GeoVector3;

namespace Shared.Semantic.Data
{
    [Serializable()]
    public abstract class DAppearanceMember : DGml, IAppearanceMember
    {
        private ITarget[] targets;
        private bool front;

        /// <summary>
        /// New members face front by default; deserialized ones take the stored IsFront value
        /// instead.
        /// </summary>
        public DAppearanceMember()
        {
            isFront = true;
        }

        public DAppearanceMember(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reset the property value using the GetValue method.
            isFront = info.GetBoolean("IsFront");

            // Stored under the key "Target", not "Targets"; GetObjectData uses the same key.
            Targets = (ITarget[])info.GetValue("Target", typeof(ITarget[]));

            // Deferred to the wrapper's event so the idList lookup runs when the event is raised,
            // not while this object is being rebuilt and referenced objects may not exist yet.
            getContext(context).afterDesrialisation += postDeserialisation;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("IsFront", isFront);

            info.AddValue("Target", Targets);
        }

        /// <summary>
        /// Each non-null target must be a DTarget; its _ref minus the first character is the idList
        /// key, so a _ref of "xG7" looks up "G7", and the result is cast to IGeometry. A missing
        /// key throws; targets whose _ref is null keep their Geometry.
        /// </summary>
        private void postDeserialisation(BuildingWrapper context)
        {
            var targets = this.Targets;
            if (targets == null)
                return;
            foreach (ITarget target in targets)
            {
                if (target != null)
                {
                    var _ref = ((DTarget)target)._ref;
                    if (_ref != null)
                    {
                        ((DTarget)target).Geometry = (IGeometry)context.idList[_ref.Substring(1)];
                    }
                }
            }
        }

        public ITarget[] Targets
        {
            get { return targets; }
            set { targets = value; }
        }

        public bool isFront
        {
            get { return front; }
            set { front = value; }
        }
    }

    [Serializable()]
    public class DAppearance : DGml, IAppearance
    {
        private string theme;
        private IAppearanceMember[] member;

        public DAppearance()
        {
        }

        public DAppearance(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reset the property value using the GetValue method.
            Theme = info.GetString("Theme");

            Member = (IAppearanceMember[])info.GetValue("Member", typeof(IAppearanceMember[]));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("Theme", Theme);
            info.AddValue("Member", Member);
        }

        public string Theme
        {
            get { return theme; }
            set { theme = value; }
        }

        public Shared.Semantic.IAppearanceMember[] Member
        {
            get { return member; }
            set { member = value; }
        }
    }

    public class BuildingWrapper
    {
        internal event onDeserializedDelegate afterDesrialisation;
        internal delegate void onDeserializedDelegate(BuildingWrapper info);

        /// <summary>
        /// Handlers receive wr, not necessarily this wrapper; clearing makes later calls do nothing
        /// until new handlers subscribe.
        /// </summary>
        internal void InvokeAfterDeserialisation(BuildingWrapper wr)
        {
            if (afterDesrialisation != null)
            {
                afterDesrialisation(wr);
            }
            afterDesrialisation = null; //to prevent a double event in case of weird async stuff
        }

        internal SemanticBinaryVersion version;
        protected internal GeoVector3 highestPoint;
        protected internal GeoVector3 offset { get; set; }
        protected internal decimal minimumDelta { get; set; }
        protected internal DBuilding rootBuilding { get; set; }

        /// <summary>
        /// Maps ids to properties; postDeserialisation looks target references up here.
        /// </summary>
        protected internal Dictionary<string, IProperty> idList;
        protected internal List<IPolygon> polygons;

        public BuildingWrapper()
        {
            idList = new Dictionary<string, IProperty>();
            polygons = new List<IPolygon>();
        }
    }
}
