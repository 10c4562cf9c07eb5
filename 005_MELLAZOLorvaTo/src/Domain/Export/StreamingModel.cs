/*
 * Describes a streaming package that belongs to a model owner, with a name, a creation time and a
 * stored URL. It builds a download link from the owner's root directory, the formatted date and
 * the cleaned name. CloneForSerialisation passes the object to the private copy constructor, and
 * Update there copies pkId and the four other stored fields into the new instance.
 */
using System;
using MELLAZO.LorvaTo.Domain.Administration;
using MelnoNo.Shared;

namespace MELLAZO.LorvaTo.Domain.Export
{
    [Serializable]
    public class StreamingModel : AbstractParentObjectLong
    {
        /// <summary>
        /// Parameterless constructor that the owner and copy constructors chain to, so they share
        /// one base initialisation path.
        /// </summary>
        protected StreamingModel() : base() { }

        public StreamingModel(ModelOwner owner)
            : this()
        {
            Owner = owner;
        }

        private StreamingModel(StreamingModel export) 
            : this()
        {
            Update(export);
        }

        public virtual void Update(StreamingModel export)
        {
            pkId = export.pkId;
            Owner = export.Owner;
            Name = export.Name;
            Created = export.Created;
            StreamingUrl = export.StreamingUrl;
        }


        /// <summary>
        /// Owner of this Streaming
        /// </summary>
        public virtual ModelOwner Owner
        {
            get;
            set;
        }


        /// <summary>
        /// Name of streaming context
        /// </summary>
        public virtual string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Creation date
        /// </summary>
        public virtual DateTime Created
        {
            get;
            set;
        }

        /// <summary>
        /// Export name for GUI
        /// </summary>
        public override string ToString()
        {
            // Returns Name as it is, so an unnamed model prints as null.
            return Name;
        }

        public virtual string StreamingUrl
        {
            get;
            set;
        }


        /// <summary>
        /// The link ignores StreamingUrl and is rebuilt from Owner, Created and Name on each call;
        /// Owner.RootDir is read, so Owner must not be null.
        /// </summary>
        public virtual string GenerateStreamingLink()
        {
            //Zip file
            string streamingFilename = MelnoNo.Shared.Tools.MakeValidFilenameWithoutUmlauts(Name).Replace(' ', '_') + ".zcf";

            //Creation-Date
            string filenameDate = MelnoNo.Shared.Tools.MakeValidDateTime(Created);
            // Where cleaning leaves the name City Model unchanged, the folder becomes
            // <date>_City_Model_streamingZCF and the file City_Model.zcf, with spaces turned into
            // underscores in both.
            string filenameTemp = filenameDate + "_" + MelnoNo.Shared.Tools.MakeValidFilenameWithoutUmlauts(Name).Replace(" ", "_");

            //Add Format
            filenameTemp += "_streamingZCF";
            string downloadDir = Owner.RootDir+"/download/";

            //Link
            string url = "http://www.modelportal.example/" + downloadDir + filenameTemp + "/" + streamingFilename;
            return url;
        }

        public virtual StreamingModel CloneForSerialisation()
        {
            StreamingModel clone = new StreamingModel(this);
            return clone;
        }
    }
}
