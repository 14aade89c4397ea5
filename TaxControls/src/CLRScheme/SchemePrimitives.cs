/*
 * Holds the Scheme source that extends the interpreter: a library string that defines list aliases
 * and core syntax (or, and, quasiquote, the let forms, case, do, delay, time) as macros, and 64
 * definitions for tax lookup. The tax definitions read tax records stored as 9-slot vectors, parse
 * zip ranges from strings, and decide which home or work tax applies by evaluating each tax's rule
 * expression in an environment carrying *current-tax*. Many of them read globals such as *taxes*,
 * *zips*, *pay-date*, *earnings* and *payperiodsperyear*, which must be bound before they are
 * called.
 */
namespace CLRScheme {
    internal class SchemePrimitives
    {
        /// <summary>
        /// Definitions build on earlier ones: and uses first and rest, and let is written with
        /// backquote, so quasiquote must come before it. Macro bodies run only at expansion, so let
        /// may name letrec even though letrec is defined later. case binds its key to __exp__ and
        /// do names its loop __loop__, so those names are taken inside their bodies. The promise
        /// made by delay checks result-ready? again after running proc, so a re-entrant force keeps
        /// the first stored result.
        /// </summary>
        public static readonly string CODE = 
@"(define call/cc    call-with-current-continuation)
(define first 	   car)
(define second     cadr)
(define third      caddr)
(define rest 	   cdr)
(define set-first! set-car!)
(define set-rest!  set-cdr!)
(define or
  (macro args
    (if (null? args)
        #f
        (cons 'cond (map list args)))))
(define and
  (macro args
    (cond ((null? args) #t)
          ((null? (rest args)) (first args))
          (else (list 'if (first args) (cons 'and (rest args)) #f)))))
(define quasiquote
  (macro (x)
    (define (constant? exp)
      (if (pair? exp) (eq? (car exp) 'quote) (not (symbol? exp))))
    (define (combine-skeletons left right exp)
      (cond
       ((and (constant? left) (constant? right))
        (if (and (eqv? (eval left) (car exp))
                 (eqv? (eval right) (cdr exp)))
            (list 'quote exp)
            (list 'quote (cons (eval left) (eval right)))))
       ((null? right) (list 'list left))
       ((and (pair? right) (eq? (car right) 'list))
        (cons 'list (cons left (cdr right))))
       (else (list 'cons left right))))
    (define (expand-quasiquote exp nesting)
      (cond
       ((vector? exp)
        (list 'apply 'vector (expand-quasiquote (vector->list exp) nesting)))
       ((not (pair? exp))
        (if (constant? exp) exp (list 'quote exp)))
       ((and (eq? (car exp) 'unquote) (= (length exp) 2))
        (if (= nesting 0)
            (second exp)
            (combine-skeletons ''unquote
                               (expand-quasiquote (cdr exp) (- nesting 1))
                               exp)))
       ((and (eq? (car exp) 'quasiquote) (= (length exp) 2))
        (combine-skeletons ''quasiquote
                           (expand-quasiquote (cdr exp) (+ nesting 1))
                           exp))
       ((and (pair? (car exp))
             (eq? (caar exp) 'unquote-splicing)
             (= (length (car exp)) 2))
        (if (= nesting 0)
            (list 'append (second (first exp))
                  (expand-quasiquote (cdr exp) nesting))
            (combine-skeletons (expand-quasiquote (car exp) (- nesting 1))
                               (expand-quasiquote (cdr exp) nesting)
                               exp)))
       (else (combine-skeletons (expand-quasiquote (car exp) nesting)
                                (expand-quasiquote (cdr exp) nesting)
                                exp))))
    (expand-quasiquote x 0)))
(define let
  (macro (bindings . body)
    (define (named-let name bindings body)
      `((letrec ((,name (lambda ,(map first bindings) . ,body))) ,name)
        ,@(map second bindings)))
    (if (symbol? bindings)
        (named-let bindings (first body) (rest body))
        `((lambda ,(map first bindings) . ,body) . ,(map second bindings)))))
(define let*
  (macro (bindings . body)
    (if (null? bindings) `((lambda () . ,body))
        `(let (,(first bindings))
           (let* ,(rest bindings) . ,body)))))
(define letrec
  (macro (bindings . body)
    (let ((vars (map first bindings))
          (vals (map second bindings)))
      `(let ,(map (lambda (var) `(,var #f)) vars)
         ,@(map (lambda (var val) `(set! ,var ,val)) vars vals)
         . ,body))))
(define case
  (macro (exp . cases)
    (define (do-case case)
      (cond ((not (pair? case)) (error ""bad syntax in case"" case))
            ((eq? (first case) 'else) case)
            (else `((member __exp__ ',(first case)) . ,(rest case)))))
    `(let ((__exp__ ,exp)) (cond . ,(map do-case cases)))))
(define do
  (macro (bindings test-and-result . body)
    (let ((variables (map first bindings))
          (inits (map second bindings))
          (steps (map (lambda (clause)
                        (if (null? (cddr clause))
                            (first clause)
                            (third clause)))
                      bindings))
          (test (first test-and-result))
          (result (rest test-and-result)))
      `(letrec ((__loop__
                 (lambda ,variables
                   (if ,test
                       (begin . ,result)
                       (begin
                         ,@body
                         (__loop__ . ,steps))))))
         (__loop__ . ,inits)))))
(define delay
  (macro (exp)
    (define (make-promise proc)
      (let ((result-ready? #f)
            (result #f))
        (lambda ()
          (if result-ready?
              result
              (let ((x (proc)))
                (if result-ready?
                    result
                    (begin (set! result-ready? #t)
                           (set! result x)
                           result)))))))
    `(,make-promise (lambda () ,exp))))
(define time
  (macro (exp . rest) `(time-call (lambda () ,exp) . ,rest)))
";
        /// <summary>
        /// One top-level definition per slot, as source text, and the constructor fills all 64.
        /// Procedures refer to each other by name, so a helper defined in a later slot, such as
        /// string-downcase used by gettax, must be defined before the caller runs.
        /// </summary>
        public string[] _sexps = new string[64];

        public SchemePrimitives()
        {
            // Looks up the downcased name in *taxes*: a missing entry gives #f, a non-pair entry
            // is the tax itself, and a list entry is narrowed by select-tax-by-date using
            // *pay-date*.
            _sexps[0] = "(define (gettax name)                                            "+
" (let ((fnd (hashtable-gets *taxes* (string-downcase name))))                            "+
"   (cond ((not fnd ) #f)                                                                 "+
" 	((not (pair? fnd)) fnd)                                                               "+
"      (else (select-tax-by-date fnd *pay-date*)))))                                      "   ;
            // Tax records are vectors whose slots 0–8 hold, in order, the fields read by these
            // nine accessors.
            _sexps[1] = "(define (tax-name v) (vector-ref v 0))                               "; // name
            _sexps[2] = "(define (tax-zip v) (vector-ref v 1))                                "; // zip
            _sexps[3] = "(define (tax-effectivedate v) (vector-ref v 2))                      ";
            _sexps[4] = "(define (tax-homerule v) (vector-ref v 3))                           ";
            _sexps[5] = "(define (tax-workrule v) (vector-ref v 4))                           ";
            _sexps[6] = "(define (tax-taxtype v) (vector-ref v 5))                            "; // taxtype
            _sexps[7] = "(define (tax-before v) (vector-ref v 6))                             ";
            _sexps[8] = "(define (tax-after v) (vector-ref v 7))                              ";
            _sexps[9] = "(define (tax-container v) (vector-ref v 8))                          ";

            _sexps[10] = "(define *taxamount* 0)                                              ";

            // These macros ignore their arguments and expand at the call site into a call on
            // (current-environment), so (homezip) reads *homezip* from the environment where it is
            // used, such as a rule's environment during evaluation.
            _sexps[11] = "(define homezip (macro args (quasiquote (env-get (quote *homezip*) (current-environment)))))";

            _sexps[12] = "(define workzip (macro args (quasiquote (env-get (quote *workzip*) (current-environment)))))";
            _sexps[13] = "(define companyzip (macro args (quasiquote (env-get (quote *companyzip*) (current-environment)))))";
            _sexps[14] = "(define resident? (macro args (quasiquote (is-resident? (current-environment)))))";
            _sexps[15] = "(define company-resident? (macro args (quasiquote (is-company-resident? (current-environment)))))";
            _sexps[16] = "(define worktax (macro args (quasiquote (get-worktax (current-environment)))))";
            _sexps[17] = "(define restax (macro args (quasiquote (get-restax (current-environment)))))";
            // (use "x") expands to (use-tax "x" (current-environment)), and only the first
            // argument is kept.
            _sexps[18] = "(define use (macro args (quasiquote (use-tax (unquote (first args)) (current-environment)))))";
            // Gives the index of the first c in s, or #f; e.g. (string-index "a,b" #\,) gives 1.
            _sexps[19] = "(define (string-index s c)                        " +
                        "   (let ((n (string-length s)))                    " +
                        "      (let loop ((i 0))                            " +
                        "          (cond ((>= i n) #f)                      " +
                        "          ((char=? (string-ref s i) c) i)          " +
                        "          (else (loop (+ i 1))))))) 				" ;


            // Note the argument order (c s). Empty fields are kept except at the end: "1,2" gives
            // ("1" "2"), "1," gives ("1"), ",1" gives ("" "1") and "" gives ().
            _sexps[20] = "(define string-split (lambda (c s) (let loop ((s s)) (if (string=? s \"\") (quote ()) (let ((i (string-index s c))) (if i (cons (substring s 0 i) (loop (substring s (+ i 1) (string-length s)))) (list s)))))))";

            // Rebuilds the string character by character with char-downcase.
            _sexps[21] = @"(define (string-downcase str)
							(let ((lst (string->list str)))
								(list->string (map (lambda (c) (char-downcase c)) lst))))";

            // Turns a stored rule into an expression: #f or an empty string gives default and a
            // pair is kept as is. A non-empty string is parsed with read, e.g. "(resident?)"
            // becomes the list (resident?), and any other value is returned unchanged.
            _sexps[22] =
                        " (define (make-sexp rule default)         " +
                        "        (cond " +
                        "        ((not rule) default)    " +
                        "        ((pair? rule) rule)      " +
                        "        ((string? rule)           " +
                        "        (if (zero? (string-length rule))		" +
                        "                  default   " +
                        "                (read (open-input-string rule)))) " +                         
                        "        (else         " +
                        "            rule)))      				     ";
            // Returns #t, not the element, when any element is true; an empty list gives #f.
            _sexps[23] = "  (define (orlist lst)		     " +
                        "    (let loop ((lst1 lst))    			   		     " +
                        "        (if (null? lst1) #f " +
                        "          (if (car lst1) #t " +
                        "                  (loop (cdr lst1))))))				 ";

            // Keeps the elements that pass proc; the accumulator is reversed so the input order is
            // preserved.
            _sexps[24] = "   (define (filter proc lst)				 " +
                        "     (let loop ((lst1 lst) (acc '()))				 " +
                        "       (if (null? lst1) (reverse acc)				 " +
                        "             (loop (cdr lst1) (if (proc (car lst1))				 " +
                        "             (cons (car lst1) acc) acc)))))				 ";
		
 // Each zlist entry is one zip or an inclusive (low high) range; e.g. 43210 against ((43000 43299)
 // (44000)) falls in the range and gives #t.
 _sexps[25] =    "(define (numeric-zip-within nz zlist)(orlist (map (lambda (z) (if (= 1 (length z)) (= nz (car z))(and (>= nz (car z)) (<= nz (cadr z))))) zlist)))";

            // Gives the zip ranges of a tax record in numeric form, taken from its slot 1 string.
            _sexps[26] = "(define (ziplist tax) (zip->zlist (tax-zip tax)))";

            // Compares the first two characters of both tax names, ignoring case; a #f tax gives
            // #f.
            _sexps[27] = "(define (same-state tax1 tax2) (and tax1 tax2 (string-ci=? (substring (tax-name tax1) 0 2) (substring (tax-name tax2) 0 2))))";

            // "43000-43299,44000" is split on commas, then on hyphens, giving ((43000 43299)
            // (44000)).
            _sexps[28] = "(define (zip->zlist zstring)" +
                         "     (map (lambda (part)   (map string->number (string-split #\\- part)))  (string-split #\\, zstring)))" +
                        "";

            // Gives the first tax of type "S" among the names, or #f when there is none; each name
            // is looked up with gettax.
            _sexps[29] =  "  (define (get-state-tax taxnames)  		" +
                         "     (let loop ((lst taxnames)) 				" +
                         "                        (if (null? lst) #f" +
                         "                        (let ((tax (gettax (car lst)))) " +
                         "                               (if (string-ci=? (tax-taxtype tax) \"S\") " +
                         "                                                tax" +
                         "                                                 (loop (cdr lst))))))) ";

            // True when *homezip* lies in the zip ranges of *current-tax*.
            _sexps[30] = "(define (is-resident? env) " +
                        "   (numeric-zip-within (env-get '*homezip*  env) "+
                        "                       (ziplist (env-get '*current-tax* env)))) ";

            // Uses *companyzip*, or *workzip* when that is #f, and keeps only the two-character
            // names from *zips*. The first of them is compared with the first two characters of
            // *current-tax*'s name; e.g. the names ("OH" "OH Unemployment") give "OH". With no
            // such name the state is "", which a two-character prefix cannot equal.
            _sexps[31] = "(define (is-company-resident? env)(define (state? t)		  " +
                        "                       (equal? 2 (string-length t))) " +
                        "  (let* ((zip (or (env-get '*companyzip* env) " +
                        "                  (env-get '*workzip* env))) " +
                        "         (fnd (or (hashtable-get *zips* zip) '())) " +
                        "         (lst (filter state? fnd)) " +
                        "         (state (if (and (pair? lst) (car lst)) " +
                        "                     (substring (car lst) 0 2) " +
                        "                     \"\")))(equal? state " +
                        "                  (substring (tax-name (env-get '*current-tax* env)) " +
                        "                                 0 2))))      ";

            // *using-workrule?* picks the rule: the work rule with default #t, otherwise the home
            // rule with default #f, each evaluated in env.
            _sexps[32] = "(define (use-tax taxname env) 								" +
						"	(let ((taxobj (gettax taxname))) 						" +
						"		(if (env-get '*using-workrule?* env) 				" +
						"				(eval (make-sexp (tax-workrule taxobj) #t)  env )" +
						"				(eval (make-sexp (tax-homerule taxobj) #f)  env )))) "  ;

            // True when zc lies in the zip ranges of any named tax.
            _sexps[33] = "(define (within zc . rest)			" +
                        "     (let* (				" +
                        "     (rlist (map (lambda (taxname) (numeric-zip-within zc (ziplist (gettax taxname)))) rest)) " +
                        "      (result (orlist rlist)))   result))        ";


            // 'home reads *homezip* and any other symbol reads *workzip*; a zip that is not in
            // *zips* gives ().
            _sexps[34] = "(define (zip->names where env) " +
                        "  (let* ((z (env-get (if (eq? where 'home) '*homezip* '*workzip*)  env))" +
                        "         (fnd (hashtable-get *zips* z)))" +
                        "     (if fnd fnd '()))) ";

            // Keeps the home-zip names whose tax type matches *current-tax*. For type "L" the tax
            // must also share a state with the first state tax among those names. Only the first
            // survivor is tried: it is returned if its home rule holds, otherwise #f.
            _sexps[35] = "(define (get-restax  env) 						        " +
                        "  (let* " +
                        "    ((taxnames (zip->names 'home env))				        " +
                        "     (ct (env-get '*current-tax* env))				        " +
                        "     (filtered (filter (lambda (taxname) 			" +
                        "         (and (string-ci=? (tax-taxtype ct) (tax-taxtype (gettax taxname)))  	" +
                        "                (if (string-ci=? (tax-taxtype ct) \"L\") " +
                        "                      (same-state ct (get-state-tax taxnames)) #t)))" +
                        "                          taxnames)))	" +
                        "      (cond ((null? filtered) #f)          " +
                        "	      ((eval-tax-rule (car filtered) tax-homerule env) (car filtered))  " +
                        "           (else #f))))    				         ";


            // Works like get-restax but over the work-zip names, with no state check and with the
            // work rule, whose default is #t.
            _sexps[36] = "(define (get-worktax env)    " +
                         " (let*  " +
                         "     ((taxnames (zip->names 'work env)) " +
                         "      (ct (env-get '*current-tax* env))  " +
                         "      (filtered (filter (lambda (taxname) " +
                         "           (string-ci=? (tax-taxtype ct) (tax-taxtype (gettax taxname))) ) " +
                         "                          taxnames)))  " +
                         "      (cond ((null? filtered) #f)           " +
                         "	      ((eval-tax-rule (car filtered) tax-workrule env) (car filtered))  " +
                         "           (else #f))))     ";

            // Reads indices 3 and 4 of the formula, which for a (container desc op kid ...) list
            // are the first two children. When those are an employeefield form and an amount form,
            // it returns the amount's value at index 3, e.g. (amount "Rate" * 0.05) gives 0.05;
            // otherwise it returns 0.
            _sexps[37] = "(define (get-rate t) (let* " +
					"	((formula (tax-container t)) " +
					"  (earnings  (list-ref formula 3)) " +
					"  (rate  (list-ref formula 4)))" +
					" (if (and (eq? (car earnings) 'employeefield)" +
					"	(eq? (car rate) 'amount)) (list-ref rate 3) " +
					"			  0))) ";
            // Evaluates the named tax against *taxcontrol* through find-tax and eval-tax.
            _sexps[38] = "(define (compute name)" +
                        "   (let* (" +
                        "  (tax (find-tax name  *taxcontrol* ))) " +
                        "  (eval-tax tax *taxcontrol* )))";
            _sexps[39] = "(define (setauxiliary v) (set! *auxiliary* v))";
            _sexps[40] = "(define (setmiscellaneous v) (set! *miscellaneous* v))";
            _sexps[41] = "(define (unemploymentrate) *unemployment-rate* )";
            // Scans the company zip's names for one of exactly two words, one of which is
            // "unemployment" in any case; e.g. "OH Unemployment" becomes (oh unemployment) and
            // matches. With no match the result is whatever debug returns.
            _sexps[42] = "(define (unemploymenttax)" +
                        "  (let loop ((names (or (hashtable-get *zips* *companyzip*) '())))" +
                        "               (if (null? names) (debug  \"no unemployment tax found\") " +
                        "                      (let* ((parts (string-split #\\space (car names)))" +
                        "                             (syms (map string->symbol " +
                        "                                      (map string-downcase parts))))" +
                        "                         (if (and (memq 'unemployment syms)  (= 2 (length syms)))" +
                        "                                  (car names)" +
                        "                                    (loop (cdr names)))))))";
            // Gives annual earnings, the same product that EmployeeFieldExpression uses for its
            // Earnings field.
            _sexps[43] = "(define  (earnings) (* *earnings* *payperiodsperyear*))";
            // Rebinds second and third as CODE does; fourth and fifth follow the same pattern.
            _sexps[44] = "(define second cadr)";
            _sexps[45] = "(define third caddr)";
            _sexps[46] = "(define fourth cadddr)";
            _sexps[47] = "(define (fifth x) (car (cddddr x)))";

            // A pair becomes its parts' strings joined with no separator inside parentheses, e.g.
            // (a 1) gives "(a1)". #f gives "#f", and any other value gives "n/a".
            _sexps[48] = "(define (force-string x) (cond ((string? x) x) ((symbol? x) (symbol->string x)) ((number? x) (number->string x)) ((not x) \"#f\") ((pair? x) (apply string-append (quasiquote (\"(\" (unquote-splicing (map force-string x)) \")\")))) (else \"n/a\")))";
            // Each constructor macro quotes op so that a symbol such as * reaches the constructor
            // unevaluated; e.g. (amount "Rate" * 0.05) expands to (make-amount "Rate" '* 0.05).
            _sexps[49] = "(define amount (macro (desc op val)  (quasiquote (make-amount (unquote desc) (quote (unquote op)) (unquote val)))))";
            _sexps[50] = "(define container (macro (desc op . rest)  (quasiquote (make-container (unquote desc) (quote (unquote op))  (unquote-splicing  rest)))))";
            _sexps[51] = "(define employeefield (macro (op field)   (quasiquote (make-employeefield (quote (unquote op)) (quote (unquote field))))))";
            _sexps[52] = "(define reference (macro (desc op ref)  (quasiquote (make-reference (unquote desc) (quote (unquote op)) (unquote ref)))))";
            _sexps[53] = "(define ifexp (macro (desc op . kids)  (quasiquote (make-ifexpression (unquote desc) (quote (unquote op)) (unquote-splicing kids)))))";
            // entry-list is quoted as well, so the table rows stay literal data while source is
            // evaluated.
            _sexps[54] = "(define table (macro (desc op entry-list source) (quasiquote (make-table (unquote desc) (quote (unquote op)) (quote (unquote entry-list)) (unquote source)))))";
            // Turns ((tag text) ...) into <tag>text</tag> entries, one a line, and #f into an empty string.
            _sexps[55] = "(define xml (macro (form) (if (not form) \"\" (apply string-append (map (lambda (f) (let ((tag (string-append (symbol->string (car f)) \">\"))) (string-append \"<\" tag (second f) \"</\" tag \"\\n\"))) form)))))";



            // The formula is quoted so read-tax receives it as unevaluated data; the XML
            // instructions become text when the expansion is evaluated.
            _sexps[56] = "(define tax (macro (name scheme-formula xml-instr . rest)" +
						"(quasiquote (read-tax (unquote name) (quote  (unquote scheme-formula)) (xml (unquote xml-instr)) (unquote-splicing  rest)))))";
            // Drops the first element of data and wraps each remaining entry in a tax form; e.g.
            // (taxes (h (a b c))) gives (list (tax a b c)).
            _sexps[57] = "(define taxes (macro (data) (quasiquote (list (unquote-splicing (map (lambda (t) (quasiquote (tax (unquote-splicing  t)))) (cdr data)))))))";

            // Evaluates a tax's rule in the environment from env-let, where *current-tax* is bound
            // to that tax. Passing tax-workrule as access-proc selects default #t, and any other
            // accessor selects #f.
            _sexps[58] = "(define (eval-tax-rule taxname access-proc env) (let* ((t (gettax taxname))" +
						"(e2 (env-let '*current-tax* t env))" +
						"(rule (make-sexp (access-proc t) (if (eq? access-proc tax-workrule) #t #f)))) (eval rule e2)))";


            // Two-argument min, used by yearly.
            _sexps[59] = "(define (min a b) (if (< a b) a b))";
            // rem is amt less *ytd-tax*, multiplied by *payperiodsperyear* when positive: amt 100,
            // ytd 40 and 26 periods give 1560, and a rem of 0 or less gives 0.
            _sexps[60] = "(define (one-time amt) (let ((rem (- amt *ytd-tax*))) (if (> rem 0) (* *payperiodsperyear* rem) 0)))";
            // Gives the per-period share capped by what remains: amt 520 over 52 periods gives 10
            // a period; ytd 515 leaves 5, and ytd 520 or more gives 0.
            _sexps[61] = "(define (yearly amt) (let* ((this-period (/ amt *payperiodsperyear*)) (rem  (min this-period (- amt *ytd-tax*)))) (if (> rem 0) rem 0)))";

            // True for names longer than 14 characters whose text from index 3 on is
            // "Unemployment", e.g. "OH Unemployment" (15 characters).
            _sexps[62] = "(define (unemployment? nm) (let ((len (string-length nm)))    (and (> len 14) (equal? (substring nm 3 len) \"Unemployment\"))))";
            // Gives the first two characters of the first unemployment name at *companyzip*, or #f
            // when there is none.
            _sexps[63] = "(define (company-state) (let*  ((fnd (or (hashtable-get *zips* *companyzip*) '()))  (lst (filter unemployment? fnd))) (and (pair? lst) (car lst) (substring (car lst) 0 2))))";
        }
    }
}
