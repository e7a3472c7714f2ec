/*
 * Defines XML-serializable data types: a base entity class and a paged response that carries an
 * array of SystemUser with its paging counts. The XmlInclude list on EntityBase lets XmlSerializer
 * accept and emit the listed derived types wherever an EntityBase is declared. Both types
 * implement INotifyPropertyChanged through their own RaisePropertyChanged helper. Every setter in
 * the paged response stores its value first and then raises the event with the property's name.
 * Warning 1591, which flags public members without XML doc comments, is disabled for the whole
 * file.
 */
#pragma warning disable 1591

namespace prjgartevia.AgentClient {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemUserAlias))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(EntityCreateHistory))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemUserDefinition))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(EntityUpdatedHistory))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(SystemUser))]
    [global::System.Xml.Serialization.XmlIncludeAttribute(typeof(EntityBaseInt))]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class EntityBase : object, global::System.ComponentModel.INotifyPropertyChanged
    {
        
        /// <summary>
        /// This is raised only through RaisePropertyChanged, which is protected so that other parts
        /// of this partial class or derived types can raise it.
        /// </summary>
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate into a local before the null check means that a handler removed
            // on another thread between the check and the call cannot cause a null invocation.
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.ComponentModel.DesignerCategoryAttribute("code")]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public partial class PagedResponseOfSystemUser : object, global::System.ComponentModel.INotifyPropertyChanged
    {
        #pragma warning disable // disable all warnings
        /// <summary>
        /// Holds the page's users. With XmlElement on the array, each user is written as a repeated
        /// Items element with no wrapper element.
        /// </summary>
        private SystemUser[] itemsField;
        
        private int pageIndexField;
        
        private int pageSizeField;
        
        private int totalCountField;
        
        private int totalPagesField;
        
        public event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        [global::System.Xml.Serialization.XmlElementAttribute("Items", Order=0)]
        public SystemUser[] Items {
            get {
                return this.itemsField;
            }
            set {
                // The value is stored before the event is raised, so a handler that reads Items
                // sees the new array. The event is raised even when the same value is assigned
                // again.
                this.itemsField = value;
                this.RaisePropertyChanged("Items");
            }
        }
        
        /// <summary>
        /// PageIndex and the counts below are written as attributes on the response element, not as
        /// child elements.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int PageIndex {
            get {
                return this.pageIndexField;
            }
            set {
                this.pageIndexField = value;
                this.RaisePropertyChanged("PageIndex");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int PageSize {
            get {
                return this.pageSizeField;
            }
            set {
                this.pageSizeField = value;
                this.RaisePropertyChanged("PageSize");
            }
        }
        
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int TotalCount {
            get {
                return this.totalCountField;
            }
            set {
                this.totalCountField = value;
                this.RaisePropertyChanged("TotalCount");
            }
        }
        
        /// <summary>
        /// This value is stored exactly as it is received and is never computed from TotalCount and
        /// PageSize. For example, a count of 45 with a size of 20 is not turned into 3 here.
        /// </summary>
        [global::System.Xml.Serialization.XmlAttributeAttribute()]
        public int TotalPages {
            get {
                return this.totalPagesField;
            }
            set {
                this.totalPagesField = value;
                this.RaisePropertyChanged("TotalPages");
            }
        }
        #pragma warning restore // restore all warnings
        
        /// <summary>
        /// Uses the same local-copy pattern as EntityBase, so it is safe to call when there are no
        /// subscribers.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            global::System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChanged;
            if ((propertyChanged != null))
            {
                propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}

#pragma warning restore 1591
