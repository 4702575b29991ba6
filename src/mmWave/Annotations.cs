namespace Keysight.LORROVIK.mmWave
{
    using System;
    using JetBrains.Annotations;

    namespace Annotations
    {
        /// <summary>
        ///     Indicates that marked element should be localized or not.
        /// </summary>
        [AttributeUsage(AttributeTargets.All)]
        public sealed class LocalizationRequiredAttribute : Attribute
        {
            /// <summary>
            /// With no argument, the marked resource counts as requiring localization.
            /// </summary>
            public LocalizationRequiredAttribute()
                : this(true)
            {
            }

            /// <summary>
            /// The property has a private setter, so attribute usage can set the value only through
            /// this constructor. Named arguments need a public setter.
            /// </summary>
            public LocalizationRequiredAttribute(bool required)
            {
                Required = required;
            }

            /// <summary>
            ///     Gets a value indicating whether gets or sets whether the resource should be localized.
            /// </summary>
            /// <value>
            ///     <c>true</c> if the resource should be localized; otherwise, <c>false</c>.
            /// </value>
            public bool Required { get; private set; }
        }

        /// <summary>
        ///     Indicates that value of the marked type (or its derivatives) cannot be compared using '==' or '!=' operators and
        ///     <c>Equals()</c>
        ///     should be used instead. However, using '==' or '!=' for comparison with <c>null</c> is always permitted.
        /// </summary>
        /// <example>
        ///     <code>
        /// [CannotApplyEqualityOperator]
        /// class NoEquality { }
        /// class UsesNoEquality
        /// {
        ///   void Test()
        ///   {
        ///     var ca1 = new NoEquality();
        ///     var ca2 = new NoEquality();
        ///     if (ca1 != null) { } // OK
        ///     bool condition = ca1 == ca2; // Warning
        ///   }
        /// }
        /// </code>
        /// </example>
        [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Struct)]
        public sealed class CannotApplyEqualityOperatorAttribute : Attribute
        {
        }

        /// <summary>
        ///     When applied to a target attribute, specifies a requirement for any type marked
        ///     with the target attribute to implement or inherit specific type or types.
        /// </summary>
        /// <example>
        ///     <code>
        /// [BaseTypeRequired(typeof(IComponent)] // Specify requirement
        /// public class ComponentAttribute : Attribute { }
        /// [Component] // ComponentAttribute requires implementing IComponent interface
        /// public class MyComponent : IComponent { }
        /// </code>
        /// </example>
        [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
        [BaseTypeRequired(typeof(Attribute))]
        public sealed class BaseTypeRequiredAttribute : Attribute
        {
            /// <summary>
            /// AllowMultiple lets one attribute require several base types. This class itself
            /// requires its targets to derive from Attribute.
            /// </summary>
            public BaseTypeRequiredAttribute([NotNull] Type baseType)
            {
                // [NotNull] is only an analysis hint. This constructor stores whatever it
                // receives, null included.
                BaseType = baseType;
            }

            /// <summary>
            ///     Gets the type of the base.
            /// </summary>
            /// <value>
            ///     The type of the base.
            /// </value>
            [NotNull]
            public Type BaseType { get; private set; }
        }

        /// <summary>
        ///     Indicates that the marked symbol is used implicitly
        ///     (e.g. via reflection, in external library), so this symbol
        ///     will not be marked as unused (as well as by other usage inspections).
        /// </summary>
        [MeansImplicitUse(ImplicitUseTargetFlags.WithMembers)]
        public sealed class PublicAPIAttribute : System.Attribute
        {
            /// <summary>
            /// Leaves Comment null.
            /// </summary>
            public PublicAPIAttribute()
            {
            }

            /// <summary>
            /// The comment is free text kept with the marked API.
            /// </summary>
            public PublicAPIAttribute([NotNull] string comment)
            {
                Comment = comment;
            }

            [CanBeNull]
            public string Comment { get; private set; }
        }

        /// <summary>
        ///     Indicates that the marked method builds string by format pattern and (optional) arguments.
        ///     Parameter, which contains format string, should be given in constructor. The format string
        ///     should be in <see cref="string.Format(IFormatProvider,string,object[])" /> -like form
        /// </summary>
        /// <example>
        ///     <code>
        /// [StringFormatMethod("message")]
        /// void ShowError(string message, params object[] args) { /* do something */ }
        /// void Foo() 
        /// {
        ///   ShowError("Failed: {0}"); // Warning: Non-existing argument in format string
        /// }
        /// </code>
        /// </example>
        [AttributeUsage(
                AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property |
                AttributeTargets.Delegate)]
        public sealed class StringFormatMethodAttribute : Attribute
        {
            /// <summary>
            ///     Specifies which parameter of an annotated method should be treated as format-string
            /// </summary>
            public StringFormatMethodAttribute([NotNull] string formatParameterName)
            {
                // Holds the name of the parameter, not its value. In the example above that name
                // is "message".
                FormatParameterName = formatParameterName;
            }

            /// <summary>
            ///     Gets the format parameter name.
            /// </summary>
            [NotNull] public string FormatParameterName { get; private set; }
        }

        /// <summary>
        /// Specifies which parameter of an annotated method should be treated as the Invoker parameter,
        /// so this parameter identifies what method to invoke for cross-thread operations.
        /// </summary>
        [AttributeUsage(AttributeTargets.Parameter)]
        public sealed class InvokerParameterNameAttribute : System.Attribute { }

        /// <summary>
        ///     Describes dependency between method input and output
        /// </summary>
        /// <syntax>
        /// <p>Function Definition Table syntax:</p>
        /// <table>
        /// <tr>
        /// <td>FDT      ::==  FDTRow [;FDTRow]*</td>
        /// </tr>
        /// <tr>
        /// <td>FDTRow   ::==  Signature"->"Output</td>
        /// </tr>
        /// <tr>
        /// <td>Signature::==  "("Input")"</td>
        /// </tr>
        /// <tr>
        /// <td>Input    ::==  ParameterName[": "InputState][", "Input]</td>
        /// </tr>
        /// <tr>
        /// <td>Output   ::==  [ParameterName": "]OutputState["&lt;="Input]</td>
        /// </tr>
        /// </table>
        /// <p>OutputState considered as constant, if it is not qualified with Input.</p>
        /// <p> 'notnull' and 'canbenull' keywords are aliases for '!null' and '?' qualifiers respectively.</p>
        /// <p>'halt' keyword works as L0 quantifier, it also means FDT row is not applicable by contract,
        /// it implies that method should throw exceptions in such states.</p>
        /// </syntax>
        /// <examples><code>
        /// [ContractAnnotation("=> halt")]
        /// public void TerminationMethod()
        ///
        /// [ContractAnnotation("null &lt;= param:null")] // reverse condition syntax
        /// public string GetName(string surname, string lastname) //`param` could be "surname", or "lastname"
        ///
        /// [ContractAnnotation("s:null => null; =>notnull")] // string.IsNullOrWhiteSpace
        /// public static bool StringIsNullOrWhitespace(string s) { ... }
        /// 
        /// [ContractAnnotation("=> new[] {true,false}")]
        /// public bool[] FlipBoolean()
        /// 
        /// [ContractAnnotation("e:null => true")]
        /// public bool TryParse([NotNull] string s, out Guid result)
        /// 
        /// [ContractAnnotation("result:notnull => x:notnull; result:null => y:notnull, z:null")]
        /// public void TryParse(string s, out string x, out string y, out string z)
        /// </code></examples>
        [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
        public sealed class ContractAnnotationAttribute : Attribute
        {
            /// <summary>
            /// Forwards with forceFullStates set to false.
            /// </summary>
            public ContractAnnotationAttribute([NotNull] string contract)
                : this(contract, false)
            {
            }

            /// <summary>
            /// The contract string follows the table grammar above. For example, "s:null =&gt;
            /// null; =&gt;notnull" maps a null s to a null result and any other input to a non-null
            /// one.
            /// </summary>
            public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
            {
                Contract = contract;
                ForceFullStates = forceFullStates;
            }

            [NotNull] public string Contract { get; private set; }

            /// <summary>
            /// Both properties are fixed once the attribute is constructed.
            /// </summary>
            public bool ForceFullStates { get; private set; }
        }


        /// <summary>
        ///     For a parameter that is expected to be one of the limited set of values.
        ///     Specify fields of which type should be used as values for this parameter.
        /// </summary>
        [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter,
                AllowMultiple = true)]
        public sealed class ValueProviderAttribute : Attribute
        {
            /// <summary>
            ///     Initializes a new instance of the <see cref="ValueProviderAttribute" /> class.
            /// </summary>
            /// <param name="name">The name of the provider.</param>
            public ValueProviderAttribute([NotNull] string name)
            {
                // Name selects the type whose fields supply the allowed values.
                Name = name;
            }

            /// <summary>
            ///     Gets the name of the provider.
            /// </summary>
            [NotNull]
            public string Name { get; private set; }
        }


        /// <summary>
        ///     Indicates that the method is contained in a type that implements
        ///     <c>System.ComponentModel.INotifyPropertyChanged</c> interface and this method
        ///     is used to notify that some property value changed.
        /// </summary>
        /// <remarks>
        ///     The method should be non-static and conform to one of the supported signatures:
        ///     <list>
        ///         <item>
        ///             <c>NotifyChanged(string)</c>
        ///         </item>
        ///         <item>
        ///             <c>NotifyChanged(params string[])</c>
        ///         </item>
        ///         <item>
        ///             <c>NotifyChanged{T}(Expression{Func{T}})</c>
        ///         </item>
        ///         <item>
        ///             <c>NotifyChanged{T,U}(Expression{Func{T,U}})</c>
        ///         </item>
        ///         <item>
        ///             <c>SetProperty{T}(ref T, T, string)</c>
        ///         </item>
        ///     </list>
        /// </remarks>
        /// <example>
        ///     <code>
        /// public class Foo : INotifyPropertyChanged {
        ///   public event PropertyChangedEventHandler PropertyChanged;
        ///   
        ///   [NotifyPropertyChangedInvocator]
        ///   protected virtual void NotifyChanged(string propertyName) { ... }
        ///   
        ///   string _name;
        ///   
        ///   public string Name {
        ///     get { return _name; }
        ///     set { _name = value; NotifyChanged("LastName"); /* Warning */ }
        ///   }
        /// }
        /// </code>
        /// Examples of generated notifications:
        /// <list>
        ///     <item><c>NotifyChanged("Property")</c></item>
        ///     <item><c>NotifyChanged(() =&gt; Property)</c></item>
        ///     <item><c>NotifyChanged((VM x) =&gt; x.Property)</c></item>
        ///     <item><c>SetProperty(ref myField, value, "Property")</c></item>
        /// </list>
        /// </example>
        [AttributeUsage(AttributeTargets.Method)]
        public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
        {
            /// <summary>
            /// MainViewModel.OnPropertyChanged uses this form, so ParameterName is null there and
            /// the CallerMemberName parameter carries the name.
            /// </summary>
            public NotifyPropertyChangedInvocatorAttribute()
            {
            }

            /// <summary>
            /// Names the parameter of the marked method that holds the property name.
            /// </summary>
            public NotifyPropertyChangedInvocatorAttribute([NotNull] string parameterName)
            {
                ParameterName = parameterName;
            }

            [CanBeNull]
            public string ParameterName { get; private set; }
        }

        /// <summary>
        ///     Indicates that the delegate passed as the marked parameter is invoked within the method.
        /// </summary>
        [AttributeUsage(AttributeTargets.Parameter)]
        public sealed class InstantHandleAttribute : Attribute
        {
        }


        /// <summary>
        ///     Indicates that the annotated method does not make any observable state changes.
        /// </summary>
        [AttributeUsage(AttributeTargets.Method)]
        public sealed class PureAttribute : Attribute
        {
        }

        /// <summary>
        ///     Indicates that the return value of the marked method should be used.
        /// </summary>
        [AttributeUsage(AttributeTargets.Method)]
        public sealed class MustUseReturnValueAttribute : Attribute
        {
            /// <summary>
            /// Leaves Justification null.
            /// </summary>
            public MustUseReturnValueAttribute()
            {
            }

            /// <summary>
            /// Justification is free text explaining why the result must be used.
            /// </summary>
            public MustUseReturnValueAttribute([NotNull] string justification)
            {
                Justification = justification;
            }

            [CanBeNull]
            public string Justification { get; private set; }
        }

        /// <summary>
        ///     Indicates that the marked parameter is a path to a file or folder.
        /// </summary>
        [AttributeUsage(AttributeTargets.Parameter)]
        public sealed class PathReferenceAttribute : Attribute
        {
            public PathReferenceAttribute()
            {
            }

            /// <summary>
            /// The base path is itself marked as a path, so the same analysis applies to it.
            /// </summary>
            public PathReferenceAttribute([NotNull, PathReference] string basePath)
            {
                BasePath = basePath;
            }

            /// <summary>
            /// This is null when the parameterless constructor is used.
            /// </summary>
            [CanBeNull]
            public string BasePath { get; private set; }
        }

        /// <summary>
        ///     Marks a method to be used as a source template.
        /// </summary>
        [AttributeUsage(AttributeTargets.Method)]
        public sealed class SourceTemplateAttribute : Attribute
        {
        }
    }



}
