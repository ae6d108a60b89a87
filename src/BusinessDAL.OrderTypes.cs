/*
 * Declares data types nested in the partial BusinessDAL class: a numbered enum of process stages,
 * plus plain holder classes for order lines, text/value pairs, sub-app billing counts,
 * subscription packages and SMS details. Every property only stores and returns its private
 * backing field, with no validation, defaulting or cross-checks, so each object holds exactly what
 * its caller last set. None of these types reads from or writes to the database or refers to
 * another; how they are filled and consumed is up to the code that uses them.
 */
using System;
using System.Data.SqlClient;
using System.Web;

namespace SOLLANOR
{
    public partial class BusinessDAL : SOLLANOR.DataAccess
    {
        /// <summary>
        /// Each member carries an explicit number starting at 1, so reordering or inserting members
        /// does not shift existing values, and the enum's default value, 0, matches no named
        /// member. The type has no Flags attribute, so DataCollectionAndInDesigning is its own
        /// value 4, not DataCollection | InDesigning, which would give 3.
        /// </summary>
        public enum BranedAppProcessStatus
        {
            New = 1,
            DataCollection = 2,
            InDesigning = 3,
            DataCollectionAndInDesigning = 4,
            Developement=5,
            DeviceTesting=6,
            SubmitStore=7,
            Completed=8
        }
        /// <summary>
        /// ORDER DETAILS
        /// </summary>
        public partial class OrderDetails
        {
            /// <summary>
            /// Nullable fields start as null and plain value fields as 0, 0m or false, so an unset
            /// Sub_SubscriptionID, SubscriptionPeriod, MemorySize, PromoCodeId or
            /// ParentOrderDetalsID reads as null, while an unset Quantity or Total reads as zero.
            /// </summary>
            private Nullable<int> _Sub_SubscriptionID;
            /// <summary>
            /// Total, Discount and Billable are decimal, so a value such as 19.99m minus 5.00m is
            /// held as exactly 14.99m, with no binary rounding.
            /// </summary>
            private decimal _Total;
            private decimal _Discount;
            private decimal _Billable;
            private string _DiscountCode;
            private int _RequestType;
            private decimal _Renewal;
            private Nullable<int> _SubscriptionPeriod;
            private Nullable<int> _MemorySize;
            private Nullable<int> _PromoCodeId;
            /// <summary>
            /// Exposed through the property RenewalLifeIme; code that binds to or reflects over
            /// property names must use that spelling, not the field's.
            /// </summary>
            private bool _RenewalLifeTime;
            private string _PayerId;
            private int _OrderId;
            private string _AccessType;
            private int _Quantity;
            /// <summary>
            /// Exposed through ParentOrderDetalsID, whose spelling differs from this field's; left
            /// at null, no parent line is set.
            /// </summary>
            private Nullable<int> _ParentOrderDetailsID;
            private bool _IsPackageItem;

            /// <summary>
            /// SUBSCRIPTION ID in Case of RENEWAL
            /// </summary>
            public Nullable<int> Sub_SubscriptionID
            {
                get { return _Sub_SubscriptionID; }
                set { _Sub_SubscriptionID = value; }
            }
            /// <summary>
            /// TOTAL AMOUNT
            /// </summary>
            public decimal Total
            {
                // Nothing here checks that Billable equals Total minus Discount; callers
                // that need the two to agree must keep them in step.
                get { return _Total; }
                set { _Total = value; }
            }
            /// <summary>
            /// DISCOUNT
            /// </summary>
            public decimal Discount
            {
                get { return _Discount; }
                set { _Discount = value; }
            }
            /// <summary>
            /// PAYABLE
            /// </summary>
            public decimal Billable
            {
                get { return _Billable; }
                set { _Billable = value; }
            }
            /// <summary>
            /// DISCOUNT_CODE APPLIED
            /// </summary>
            public string DiscountCode
            {
                get { return _DiscountCode; }
                set { _DiscountCode = value; }
            }
            /// <summary>
            /// RequestType
            /// </summary>
            public int RequestType
            {
                get { return _RequestType; }
                set { _RequestType = value; }
            }
            /// <summary>
            /// RENEWAL POSSIBLE
            /// </summary>
            public decimal Renewal
            {
                get { return _Renewal; }
                set { _Renewal = value; }
            }
            /// <summary>
            /// SUBSCRIPTION PERIOD IN MONTHS
            /// </summary>
            public Nullable<int> SubscriptionPeriod
            {
                get { return _SubscriptionPeriod; }
                set { _SubscriptionPeriod = value; }
            }

            /// <summary>
            /// MEMORY SIZE FOR UPLOAD DAL
            /// </summary>
            public Nullable<int> MemorySize
            {
                get { return _MemorySize; }
                set { _MemorySize = value; }
            }
            /// <summary>
            /// PROMO CODE ID
            /// </summary>
            public Nullable<int> PromoCodeId
            {
                get { return _PromoCodeId; }
                set { _PromoCodeId = value; }
            }
            /// <summary>
            /// RENEWAL LIFE TIME
            /// </summary>
            public bool RenewalLifeIme
            {
                get { return _RenewalLifeTime; }
                set { _RenewalLifeTime = value; }
            }
            /// <summary>
            /// PAYER ID
            /// </summary>
            public string PayerId
            {
                get { return _PayerId; }
                set { _PayerId = value; }
            }
            /// <summary>
            /// ORDER ID
            /// </summary>
            public int OrderId
            {
                get { return _OrderId; }
                set { _OrderId = value; }
            }
            /// <summary>
            /// ACCESS TYPE
            /// </summary>
            public string AccessType
            {
                get { return _AccessType; }
                set { _AccessType = value; }
            }
            /// <summary>
            /// QUANTITY
            /// </summary>
            public int Quantity
            {
                get { return _Quantity; }
                set { _Quantity = value; }
            }
            /// <summary>
            /// PARENT ORDER HIERARCHY FOR ADDON
            /// </summary>
            public Nullable<int> ParentOrderDetalsID
            {
                get { return _ParentOrderDetailsID; }
                set { _ParentOrderDetailsID = value; }
            }
            /// <summary>
            /// IS THIS ITEM PART OF PACKAGE
            /// </summary>
            public bool IsPackageItem
            {
                get { return _IsPackageItem; }
                set { _IsPackageItem = value; }
            }
        }
        /// <summary>
        /// Pairs a display string with a value string; both stay null until assigned.
        /// </summary>
        public class AlternateCards
        {
            private string _Text;
            private string _Value;

            public string Text
            {
                get { return _Text; }
                set { _Text = value; }
            }

            public string Value
            {
                get { return _Value; }
                set { _Value = value; }
            }
        }
        /// <summary>
        /// Both members are int, so SubAppsAmount holds whole numbers only, unlike the decimal
        /// amounts on OrderDetails, and nothing here ties the amount to NumberofSubApps.
        /// </summary>
        public class SubAppsBilling
        {
            private int _NumberofSubApps;
            private int _SubAppsAmount;

            public int NumberofSubApps
            {
                get { return _NumberofSubApps; }
                set { this._NumberofSubApps = value; }
            }

            public int SubAppsAmount
            {
                get { return _SubAppsAmount; }
                set { _SubAppsAmount = value; }
            }
        }
        /// <summary>
        /// Holds a package ID and its description; ID reads 0 and Description null until set.
        /// </summary>
        public class SubscriptionPackages
        {
            private int _ID;

            public int ID
            {
                get { return _ID; }
                set { _ID = value; }
            }
            private string _Description;

            public string Description
            {
                get { return _Description; }
                set { _Description = value; }
            }
        }
        /// <summary>
        /// Groups an SMS quantity, a decimal cost and a type string; nothing here derives the cost
        /// from the quantity, so the two stay independent until a caller relates them.
        /// </summary>
        public class SMSDetails
        {
            private int _SMSQuantity;

            public int SMSQuantity
            {
                get { return _SMSQuantity; }
                set { _SMSQuantity = value; }
            }
            private decimal _SMSCost;

            public decimal SMSCost
            {
                get { return _SMSCost; }
                set { _SMSCost = value; }
            }
            private string _SMSType;

            public string SMSType
            {
                get { return _SMSType; }
                set { _SMSType = value; }
            }
        }
    }
}
