using System.Runtime.InteropServices;

namespace MqCenInt
{

    /// <summary>
    /// Represents a query condition of the form &lt;Field&gt; &lt;Operator&gt; &lt;Value&gt;
    /// </summary>
    [Guid("171F112C-1CBF-430F-808F-A327CCE9AB9D"), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IMqCondExpression
    {
        /// <summary>
        /// DispIds must match the COM type library, so do not renumber them.
        /// </summary>
        string Field
        {
            [DispId(1745027084)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1745027084)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// The equality (5 = 4), inequality(5&lt;&gt;4), less than (5 &lt; 4), greater than (5 &gt; 4), or otherwise valid operation that applies between the field and value
        /// </summary>
        string Operator
        {
            [DispId(1745027083)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1745027083)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// A string that represents the value that the field is evaluated against with the Operator
        /// </summary>
        string Value
        {
            [DispId(1745027082)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1745027082)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Defines how this condition is joined to the next clause - AND / OR
        /// </summary>
        string AndOr
        {
            [DispId(1745027081)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1745027081)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// Joiner placed before this condition, used when it opens a group.
        /// </summary>
        string PreAndOr
        {
            [DispId(1745027080)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1745027080)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        /// <summary>
        /// The numeric type codes are defined by the COM component.
        /// </summary>
        int FieldType
        {
            [DispId(1745027079)]
            get;
            [DispId(1745027079)]
            [param: In]
            set;
        }
        int ValueType
        {
            [DispId(1745027078)]
            get;
            [DispId(1745027078)]
            [param: In]
            set;
        }
        int OperatorType
        {
            [DispId(1745027077)]
            get;
            [DispId(1745027077)]
            [param: In]
            set;
        }
        /// <summary>
        /// How deep in parentheses is this condition
        /// </summary>
        int Level
        {
            [DispId(1745027076)]
            get;
            [DispId(1745027076)]
            [param: In]
            set;
        }
        /// <summary>
        /// Parent, Child and Brother hold the Row numbers of linked conditions and form the
        /// parenthesis tree.
        /// </summary>
        int Parent
        {
            [DispId(1745027075)]
            get;
            [DispId(1745027075)]
            [param: In]
            set;
        }
        int Child
        {
            [DispId(1745027074)]
            get;
            [DispId(1745027074)]
            [param: In]
            set;
        }
        int Brother
        {
            [DispId(1745027073)]
            get;
            [DispId(1745027073)]
            [param: In]
            set;
        }
        /// <summary>
        /// Order by which to evaluate the clause
        /// </summary>
        int Row
        {
            // Row also serves as the key that the links refer to.
            [DispId(1745027072)]
            get;
            [DispId(1745027072)]
            [param: In]
            set;
        }

        /// <summary>
        /// Id of the project field for which to evaluate the condition
        /// </summary>
        int FieldID
        {
            [DispId(1610809361)]
            get;
            [DispId(1610809361)]
            [param: In]
            set;
        }
        /// <summary>
        /// Returns a copy of the current object
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1610809357)]
        IMqCondExpression Clone();

        /// <summary>
        /// Copy properties from a target condition to the current condition instance
        /// </summary>
        [DispId(1610809358)]
        bool Copy([In, MarshalAs(UnmanagedType.Interface)] IMqCondExpression objSourceCondExpression);

        /// <summary>
        /// Fill and Load take a data row definition that is passed as IDispatch.
        /// </summary>
        [DispId(1610809359)]
        bool Fill([In, MarshalAs(UnmanagedType.IDispatch)] object objExprDefinition);

        [DispId(1610809360)]
        bool Load([In, MarshalAs(UnmanagedType.IDispatch)] object objExprDefinition);
    }
}
