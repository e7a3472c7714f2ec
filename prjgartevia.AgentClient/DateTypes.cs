using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace prjgartevia.AgentClient
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ManufactureDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class RevisionDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class FirstShipmentAvailibilityDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ResolutionDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class RequiredDeliveryDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ResponseDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class LatestDeliveryDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ValidationDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class SubmissionDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class SubmissionDueDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class TaxPointDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class EffectiveDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class EndDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class PreviousMeterReadingDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class PaymentDueDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class PlannedDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class RequestedDespatchDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class RequestedPublicationDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class RequestedDeliveryDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class RegisteredDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class RegistrationDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class PaidDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class LatestMeterReadingDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class LatestPickupDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ValidityStartDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class InstallmentDueDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class LastRevisionDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class NominationDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class OccurrenceDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ActualDeliveryDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class LatestProposalAcceptanceDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class LatestSecurityClearanceDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class RegistrationExpirationDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ComparisonForecastIssueDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class IssueDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ExpiryDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class SourceForecastIssueDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class EstimatedDeliveryDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class EstimatedDespatchDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class CallDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ActualDespatchDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ActualPickupDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class GuaranteedDespatchDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class BestBeforeDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class BirthDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class AwardDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ApprovalDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class AvailabilityDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class DueDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ReferenceDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class StartDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class ReceivedDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class EarliestPickupDateType : DateType
	{
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.6.81.0"), Serializable, DebuggerStepThrough, DesignerCategory("code"), XmlType(TypeName = "DateType", Namespace = "urn:oasis:names:specification:ubl:schema:xsd:CommonBasicComponents-2")]
	public class DateType1 : DateType
	{
	}
}
