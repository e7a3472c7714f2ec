using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace prjgartevia.AgentClient
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:UnqualifiedDataTypes-2"), XmlInclude(typeof(ManufactureDateType)), XmlInclude(typeof(RevisionDateType)), XmlInclude(typeof(FirstShipmentAvailibilityDateType)), XmlInclude(typeof(ResolutionDateType)), XmlInclude(typeof(RequiredDeliveryDateType)), XmlInclude(typeof(ResponseDateType)), XmlInclude(typeof(LatestDeliveryDateType)), XmlInclude(typeof(ValidationDateType)), XmlInclude(typeof(SubmissionDateType)), XmlInclude(typeof(SubmissionDueDateType)), XmlInclude(typeof(TaxPointDateType)), XmlInclude(typeof(EffectiveDateType)), XmlInclude(typeof(EndDateType)), XmlInclude(typeof(PreviousMeterReadingDateType)), XmlInclude(typeof(PaymentDueDateType)), XmlInclude(typeof(PlannedDateType)), XmlInclude(typeof(RequestedDespatchDateType)), XmlInclude(typeof(RequestedPublicationDateType)), XmlInclude(typeof(RequestedDeliveryDateType)), XmlInclude(typeof(RegisteredDateType)), XmlInclude(typeof(RegistrationDateType)), XmlInclude(typeof(PaidDateType)), XmlInclude(typeof(LatestMeterReadingDateType)), XmlInclude(typeof(LatestPickupDateType)), XmlInclude(typeof(ValidityStartDateType)), XmlInclude(typeof(InstallmentDueDateType)), XmlInclude(typeof(LastRevisionDateType)), XmlInclude(typeof(NominationDateType)), XmlInclude(typeof(OccurrenceDateType)), XmlInclude(typeof(ActualDeliveryDateType)), XmlInclude(typeof(LatestProposalAcceptanceDateType)), XmlInclude(typeof(LatestSecurityClearanceDateType)), XmlInclude(typeof(RegistrationExpirationDateType)), XmlInclude(typeof(ComparisonForecastIssueDateType)), XmlInclude(typeof(IssueDateType)), XmlInclude(typeof(ExpiryDateType)), XmlInclude(typeof(SourceForecastIssueDateType)), XmlInclude(typeof(EstimatedDeliveryDateType)), XmlInclude(typeof(EstimatedDespatchDateType)), XmlInclude(typeof(CallDateType)), XmlInclude(typeof(ActualDespatchDateType)), XmlInclude(typeof(ActualPickupDateType)), XmlInclude(typeof(GuaranteedDespatchDateType)), XmlInclude(typeof(BestBeforeDateType)), XmlInclude(typeof(BirthDateType)), XmlInclude(typeof(AwardDateType)), XmlInclude(typeof(ApprovalDateType)), XmlInclude(typeof(AvailabilityDateType)), XmlInclude(typeof(DueDateType)), XmlInclude(typeof(ReferenceDateType)), XmlInclude(typeof(StartDateType)), XmlInclude(typeof(ReceivedDateType)), XmlInclude(typeof(EarliestPickupDateType)), XmlInclude(typeof(DateType1))]
	public class DateType : INotifyPropertyChanged
	{
		private DateTime valueField;

		[XmlText(DataType = "date")]
		public DateTime Value
		{
			get
			{
				return valueField;
			}
			set
			{
				valueField = value;
				RaisePropertyChanged("Value");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void RaisePropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler propertyChangedEventHandler = this.PropertyChanged;
			if (propertyChangedEventHandler != null)
			{
				propertyChangedEventHandler(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
