;; The Demo's taxes: the custom table that TaxStore loads beside demo.tax. Each entry is
;; (name formula xml published taxtype withheld rounding-required rounding-optional zip effective
;;  nonresident homerule workrule before after [state-exemption-tag misc-tag aux-tag]).
;; Formulas work on annual amounts (*earnings* is annualised); TaxAmount divides by the pay
;; periods. Rates are those published for 2025. An After rule of "0" marks a state that has no
;; wage income tax.
(demo
  ("Federal Income Tax"
   (container "Federal income tax" +
   (ifexp "Supplemental" + (employeefield + *supplemental*)
    (container "Supplemental 22%" + (employeefield + *earnings*) (amount "" * 0.22))
    (container "Regular wages" +
     (ifexp "W-4 Step 2(c)" + (employeefield + *auxiliary*)
     (ifexp "Head of Household" + (container "" + (employeefield + *filingstatus*) (amount "" = 1))
     (table "Head of Household, Step 2(c)" + ((0 0 0) (11250 0.1 0) (19750 0.12 850) (43675 0.22 3721) (62925 0.24 7956) (109900 0.32 19230) (136500 0.35 27742) (324425 0.37 93515.75)) (employeefield + *earnings*))
     (ifexp "Single or Married Filing Separately" + (container "" + (container "" + (employeefield + *filingstatus*) (amount "" = 0)) (container "" or (employeefield + *filingstatus*) (amount "" = 4)))
       (table "Single, Step 2(c)" + ((0 0 0) (7500 0.1 0) (13462.5 0.12 596.25) (31737.5 0.22 2789.25) (59175 0.24 8825.5) (106150 0.32 20099.5) (132762.5 0.35 28615.5) (320675 0.37 94384.88)) (employeefield + *earnings*))
       (table "Married Filing Jointly, Step 2(c)" + ((0 0 0) (15000 0.1 0) (26925 0.12 1192.5) (63475 0.22 5578.5) (118350 0.24 17651) (212300 0.32 40199) (265525 0.35 57231) (390800 0.37 101077.25)) (employeefield + *earnings*))))
     (ifexp "Head of Household" + (container "" + (employeefield + *filingstatus*) (amount "" = 1))
     (table "Head of Household" + ((0 0 0) (13900 0.1 0) (30900 0.12 1700) (78750 0.22 7442) (117250 0.24 15912) (211200 0.32 38460) (264400 0.35 55484) (640250 0.37 187031.5)) (container "" + (employeefield + *earnings*) (amount "" - 8600)))
     (ifexp "Single or Married Filing Separately" + (container "" + (container "" + (employeefield + *filingstatus*) (amount "" = 0)) (container "" or (employeefield + *filingstatus*) (amount "" = 4)))
       (table "Single" + ((0 0 0) (6400 0.1 0) (18325 0.12 1192.5) (54875 0.22 5578.5) (109750 0.24 17651) (203700 0.32 40199) (256925 0.35 57231) (632750 0.37 188769.75)) (container "" + (employeefield + *earnings*) (amount "" - 8600)))
       (table "Married Filing Jointly" + ((0 0 0) (17100 0.1 0) (40950 0.12 2385) (114050 0.22 11157) (223800 0.24 35302) (411700 0.32 80398) (518150 0.35 114462) (768700 0.37 202154.5)) (container "" + (employeefield + *earnings*) (amount "" - 12900))))))
     (employeefield - *exemptions*) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Federal income tax withholding") (Exemptions "W-4 Step 3 credit for dependents, yearly dollars") (Miscellaneous "W-4 Step 4(c) extra withholding each pay period"))
   "IRS Pub. 15-T 2025" "F" #t #f #t "" "1/1/2025" #f "" "" "" "" "" "Extra withholding" "")
  ("FICA SS"
   (container "Social Security" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 176100) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (amount "" * 0.062))
   ((title "Social Security, employee share 6.2% up to the 2025 wage base"))
   "IRS Pub. 15 2025" "F" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("FICA Med"
   (container "Medicare" + (employeefield + *earnings*) (amount "" * 0.0145))
   ((title "Medicare, employee share 1.45%"))
   "IRS Pub. 15 2025" "F" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("FICA SS Employer"
   (container "Social Security" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 176100) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (amount "" * 0.062))
   ((title "Social Security, employer share 6.2% up to the 2025 wage base"))
   "IRS Pub. 15 2025" "F" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("FICA Med Employer"
   (container "Medicare" + (employeefield + *earnings*) (amount "" * 0.0145))
   ((title "Medicare, employer share 1.45%"))
   "IRS Pub. 15 2025" "F" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("AL"
   (container "Alabama income tax" +
   (table "Alabama rates" + ((0 0.02 0) (500 0.04 10) (3000 0.05 110))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 4500) (container "" - (employeefield + *stateexemptions*) (amount "" * 1000)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Alabama income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Alabama withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("AK"
   (amount "No wage income tax" + 0)
   ((title "Alaska has no state income tax on wages") (StateExemptions "Not used"))
   "2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "0" "Exemptions" "" "")
  ("AZ"
   (container "Arizona income tax" +
   (ifexp "A-4 percentage" + (employeefield + *auxiliary*)
    (container "" + (employeefield + *earnings*) (employeefield * *auxiliary*) (amount "" / 100))
    (container "" + (employeefield + *earnings*) (amount "" * 0.02)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Arizona income tax") (StateExemptions "Not used in Arizona") (Miscellaneous "Additional amount to withhold each pay period") (Auxiliary "Percentage of gross wages chosen on Form A-4 (0.5 to 3.5); 0 withholds the default 2.0"))
   "ADOR Form A-4 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Exemptions" "Additional withholding" "A-4 percentage")
  ("AR"
   (container "Arkansas income tax" +
   (table "Arkansas rates" + ((0 0 0) (5500 0.02 0) (10900 0.03 108) (15600 0.034 249) (25700 0.039 592.4))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 2410) (amount "" max 0)))
   (container "Allowance credit" - (employeefield + *stateexemptions*) (amount "" * 29)) (amount "" max 0)
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Arkansas income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Arkansas withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("CA"
   (container "California income tax" +
   (table "California rates" + ((0 0.011 0) (11079 0.022 121.87) (26264 0.044 455.94) (41452 0.066 1124.21) (57542 0.088 2186.15) (72724 0.1023 3522.17) (371479 0.1133 34084.8) (445771 0.1243 42502.09) (742953 0.1353 79441.81) (1000000 0.1463 114220.27))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 5540) (amount "" max 0)))
   (container "Allowance credit" - (employeefield + *stateexemptions*) (amount "" * 154)) (amount "" max 0)
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "California income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "California withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("CO"
   (container "Colorado income tax" +
   (table "Colorado rates" + ((0 0.044 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Colorado income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Colorado withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("CT"
   (container "Connecticut income tax" +
   (table "Connecticut rates" + ((0 0.02 0) (10000 0.045 200) (50000 0.055 2000) (100000 0.06 4750) (200000 0.065 10750) (250000 0.069 14000) (500000 0.0699 31250))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 15000) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Connecticut income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Connecticut withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("DE"
   (container "Delaware income tax" +
   (table "Delaware rates" + ((0 0 0) (2000 0.022 0) (5000 0.039 66) (10000 0.048 261) (20000 0.052 741) (25000 0.0555 1001) (60000 0.066 2943.5))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 3250) (amount "" max 0)))
   (container "Allowance credit" - (employeefield + *stateexemptions*) (amount "" * 110)) (amount "" max 0)
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Delaware income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Delaware withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("DC"
   (container "District of Columbia income tax" +
   (table "District of Columbia rates" + ((0 0.04 0) (10000 0.06 400) (40000 0.065 2200) (60000 0.085 3500) (250000 0.0925 19650) (500000 0.0975 42775) (1000000 0.1075 91525))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 15000) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "District of Columbia income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "District of Columbia withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("FL"
   (amount "No wage income tax" + 0)
   ((title "Florida has no state income tax on wages") (StateExemptions "Not used"))
   "2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "0" "Exemptions" "" "")
  ("GA"
   (container "Georgia income tax" +
   (table "Georgia rates" + ((0 0.0519 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 12000) (container "" - (employeefield + *stateexemptions*) (amount "" * 4000)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Georgia income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Georgia withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("HI"
   (container "Hawaii income tax" +
   (table "Hawaii rates" + ((0 0.014 0) (9600 0.032 134.4) (14400 0.055 288) (19200 0.064 552) (24000 0.068 859.2) (36000 0.072 1675.2) (48000 0.076 2539.2) (125000 0.079 8391.2) (175000 0.0825 12341.2) (225000 0.09 16466.2) (275000 0.1 20966.2) (325000 0.11 25966.2))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 1144)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Hawaii income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Hawaii withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("ID"
   (container "Idaho income tax" +
   (table "Idaho rates" + ((0 0.053 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 15000) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Idaho income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Idaho withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("IL"
   (container "Illinois income tax" +
   (table "Illinois rates" + ((0 0.0495 0))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 2850)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Illinois income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Illinois withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("IN"
   (container "Indiana income tax" +
   (table "Indiana rates" + ((0 0.03 0))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 1000)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Indiana income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Indiana withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("IA"
   (container "Iowa income tax" +
   (table "Iowa rates" + ((0 0.038 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" max 0)))
   (container "Allowance credit" - (employeefield + *stateexemptions*) (amount "" * 40)) (amount "" max 0)
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Iowa income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Iowa withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("KS"
   (container "Kansas income tax" +
   (table "Kansas rates" + ((0 0.052 0) (23000 0.0558 1196))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 3605) (container "" - (employeefield + *stateexemptions*) (amount "" * 2320)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Kansas income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Kansas withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("KY"
   (container "Kentucky income tax" +
   (table "Kentucky rates" + ((0 0.04 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 3270) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Kentucky income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Kentucky withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("LA"
   (container "Louisiana income tax" +
   (table "Louisiana rates" + ((0 0.03 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 12500) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Louisiana income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Louisiana withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("ME"
   (container "Maine income tax" +
   (table "Maine rates" + ((0 0.058 0) (26800 0.0675 1554.4) (63450 0.0715 4028.28))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 15000) (container "" - (employeefield + *stateexemptions*) (amount "" * 5150)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Maine income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Maine withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("MD"
   (container "Maryland income tax" +
   (table "Maryland rates" + ((0 0.02 0) (1000 0.03 20) (2000 0.04 50) (3000 0.0475 90) (100000 0.05 4697.5) (125000 0.0525 5947.5) (150000 0.055 7260) (250000 0.0575 12760) (500000 0.0625 27135) (1000000 0.065 58385))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 3350) (container "" - (employeefield + *stateexemptions*) (amount "" * 3200)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Maryland income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Maryland withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("MA"
   (container "Massachusetts income tax" +
   (table "Massachusetts rates" + ((0 0.05 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 4400) (container "" - (employeefield + *stateexemptions*) (amount "" * 1000)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Massachusetts income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Massachusetts withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("MI"
   (container "Michigan income tax" +
   (table "Michigan rates" + ((0 0.0425 0))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 5800)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Michigan income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Michigan withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("MN"
   (container "Minnesota income tax" +
   (table "Minnesota rates" + ((0 0.0535 0) (32570 0.068 1742.49) (106990 0.0785 6803.06) (198630 0.0985 13996.8))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 14950) (container "" - (employeefield + *stateexemptions*) (amount "" * 5200)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Minnesota income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Minnesota withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("MS"
   (container "Mississippi income tax" +
   (table "Mississippi rates" + ((0 0 0) (10000 0.044 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 8300) (container "" - (employeefield + *stateexemptions*) (amount "" * 1500)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Mississippi income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Mississippi withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("MO"
   (container "Missouri income tax" +
   (table "Missouri rates" + ((0 0 0) (1313 0.02 0) (2626 0.025 26.26) (3939 0.03 59.09) (5252 0.035 98.48) (6565 0.04 144.43) (7878 0.045 196.95) (9191 0.047 256.04))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 15000) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Missouri income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Missouri withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("MT"
   (container "Montana income tax" +
   (table "Montana rates" + ((0 0.047 0) (21100 0.059 991.7))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 15000) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Montana income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Montana withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("NE"
   (container "Nebraska income tax" +
   (table "Nebraska rates" + ((0 0.0246 0) (4030 0.0351 99.14) (24120 0.0501 804.3) (38870 0.052 1543.27))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 2260)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Nebraska income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Nebraska withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("NH"
   (amount "No wage income tax" + 0)
   ((title "New Hampshire has no state income tax on wages") (StateExemptions "Not used"))
   "2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "0" "Exemptions" "" "")
  ("NJ"
   (container "New Jersey income tax" +
   (table "New Jersey rates" + ((0 0.015 0) (20000 0.02 300) (35000 0.039 600) (40000 0.061 795) (75000 0.07 2930) (500000 0.099 32680) (1000000 0.118 82180))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 1000)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "New Jersey income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "New Jersey withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("NM"
   (container "New Mexico income tax" +
   (table "New Mexico rates" + ((0 0.015 0) (5500 0.032 82.5) (16500 0.043 434.5) (33500 0.047 1165.5) (66500 0.049 2716.5) (210000 0.059 9748))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 15000) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "New Mexico income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "New Mexico withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("NY"
   (container "New York income tax" +
   (table "New York rates" + ((0 0.04 0) (8500 0.045 340) (11700 0.0525 484) (13900 0.055 599.5) (80650 0.06 4270.75) (215400 0.0685 12355.75) (1077550 0.0965 71413.02) (5000000 0.103 449929.45) (25000000 0.109 2509929.45))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 7400) (container "" - (employeefield + *stateexemptions*) (amount "" * 1000)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "New York income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "New York withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("NV"
   (amount "No wage income tax" + 0)
   ((title "Nevada has no state income tax on wages") (StateExemptions "Not used"))
   "2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "0" "Exemptions" "" "")
  ("NC"
   (container "North Carolina income tax" +
   (table "North Carolina rates" + ((0 0.0425 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 12750) (container "" - (employeefield + *stateexemptions*) (amount "" * 2500)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "North Carolina income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "North Carolina withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("ND"
   (container "North Dakota income tax" +
   (table "North Dakota rates" + ((0 0 0) (48475 0.0195 0) (244825 0.025 3828.82))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 15000) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "North Dakota income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "North Dakota withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("OH"
   (container "Ohio income tax" +
   (table "Ohio rates" + ((0 0 0) (26050 0.0275 0))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 650)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Ohio income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Ohio withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("OK"
   (container "Oklahoma income tax" +
   (table "Oklahoma rates" + ((0 0.0025 0) (1000 0.0075 2.5) (2500 0.0175 13.75) (3750 0.0275 35.62) (4900 0.0375 67.25) (7200 0.0475 153.5))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 6350) (container "" - (employeefield + *stateexemptions*) (amount "" * 1000)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Oklahoma income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Oklahoma withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("OR"
   (container "Oregon income tax" +
   (table "Oregon rates" + ((0 0.0475 0) (4400 0.0675 209) (11050 0.0875 657.88) (125000 0.099 10628.5))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 2835) (amount "" max 0)))
   (container "Allowance credit" - (employeefield + *stateexemptions*) (amount "" * 256)) (amount "" max 0)
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Oregon income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Oregon withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("PA"
   (container "Pennsylvania income tax" +
   (table "Pennsylvania rates" + ((0 0.0307 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Pennsylvania income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Pennsylvania withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("RI"
   (container "Rhode Island income tax" +
   (table "Rhode Island rates" + ((0 0.0375 0) (79900 0.0475 2996.25) (181650 0.0599 7829.38))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 5100)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Rhode Island income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Rhode Island withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("SC"
   (container "South Carolina income tax" +
   (table "South Carolina rates" + ((0 0 0) (3560 0.03 0) (17830 0.062 428.1))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 4860)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "South Carolina income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "South Carolina withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("SD"
   (amount "No wage income tax" + 0)
   ((title "South Dakota has no state income tax on wages") (StateExemptions "Not used"))
   "2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "0" "Exemptions" "" "")
  ("TN"
   (amount "No wage income tax" + 0)
   ((title "Tennessee has no state income tax on wages") (StateExemptions "Not used"))
   "2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "0" "Exemptions" "" "")
  ("TX"
   (amount "No wage income tax" + 0)
   ((title "Texas has no state income tax on wages") (StateExemptions "Not used"))
   "2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "0" "Exemptions" "" "")
  ("UT"
   (container "Utah income tax" +
   (table "Utah rates" + ((0 0.045 0))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Utah income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Utah withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("VT"
   (container "Vermont income tax" +
   (table "Vermont rates" + ((0 0.0335 0) (47900 0.066 1604.65) (116000 0.076 6099.25) (242000 0.0875 15675.25))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 5100)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Vermont income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Vermont withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("VA"
   (container "Virginia income tax" +
   (table "Virginia rates" + ((0 0.02 0) (3000 0.03 60) (5000 0.05 120) (17000 0.0575 720))
    (container "Taxable wages" + (employeefield + *earnings*) (amount "" - 8750) (container "" - (employeefield + *stateexemptions*) (amount "" * 930)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Virginia income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Virginia withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("WA"
   (amount "No wage income tax" + 0)
   ((title "Washington has no state income tax on wages") (StateExemptions "Not used"))
   "2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "0" "Exemptions" "" "")
  ("WV"
   (container "West Virginia income tax" +
   (table "West Virginia rates" + ((0 0.0222 0) (10000 0.0296 222) (25000 0.0333 666) (40000 0.0444 1165.5) (60000 0.0482 2053.5))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 2000)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "West Virginia income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "West Virginia withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("WI"
   (container "Wisconsin income tax" +
   (table "Wisconsin rates" + ((0 0.035 0) (14320 0.044 501.2) (28640 0.053 1131.28) (315310 0.0765 16324.79))
    (container "Taxable wages" + (employeefield + *earnings*) (container "" - (employeefield + *stateexemptions*) (amount "" * 700)) (amount "" max 0)))
   (container "Additional withholding" + (employeefield + *miscellaneous*) (employeefield * *payperiodsperyear*)))
   ((title "Wisconsin income tax") (StateExemptions "Number of allowances claimed on the state's withholding certificate") (Miscellaneous "Additional amount to withhold each pay period"))
   "Wisconsin withholding 2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "" "Allowances" "Additional withholding" "")
  ("WY"
   (amount "No wage income tax" + 0)
   ((title "Wyoming has no state income tax on wages") (StateExemptions "Not used"))
   "2025" "S" #t #f #f "" "1/1/2025" #f "" "" "" "0" "Exemptions" "" "")
  ("CA SDI"
   (container "California SDI" + (employeefield + *earnings*) (amount "" * 0.012))
   ((title "California State Disability Insurance, 1.2% of all wages"))
   "2025" "O" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("NJ FLI"
   (container "New Jersey FLI" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 165400) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (amount "" * 0.0033))
   ((title "New Jersey Family Leave Insurance, 0.33% up to 165,400"))
   "2025" "O" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("NY PFL"
   (container "New York PFL" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 91694) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (amount "" * 0.00388))
   ((title "New York Paid Family Leave, 0.388% up to 91,694"))
   "2025" "O" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("RI TDI"
   (container "Rhode Island TDI" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 89200) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (amount "" * 0.012))
   ((title "Rhode Island Temporary Disability Insurance, 1.2% up to 89,200"))
   "2025" "O" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("MA PFML"
   (container "Massachusetts PFML" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 176100) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (amount "" * 0.0046))
   ((title "Massachusetts Paid Family and Medical Leave, employee share 0.46%"))
   "2025" "O" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("OR STT"
   (container "Oregon statewide transit tax" + (employeefield + *earnings*) (amount "" * 0.001))
   ((title "Oregon statewide transit tax, 0.1% of wages"))
   "2025" "O" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("OR WBF"
   (container "Oregon Workers' Benefit Fund" + (employeefield + *auxiliary*) (amount "" * 0.011) (employeefield * *payperiodsperyear*))
   ((title "Oregon Workers' Benefit Fund, employee share 1.1 cents an hour"))
   "2025" "O" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("WA Cares"
   (container "WA Cares Fund" + (employeefield + *earnings*) (amount "" * 0.0058))
   ((title "WA Cares Fund long-term care, 0.58% of wages"))
   "2025" "O" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("WA LNI"
   (container "Washington L&I" + (employeefield + *auxiliary*) (employeefield * *miscellaneous*) (employeefield * *payperiodsperyear*))
   ((title "Washington workers' compensation, employee share by the hour") (Miscellaneous "Employee's share of the L&I premium, dollars an hour worked"))
   "WA L&I 2025" "O" #t #f #f "" "1/1/2025" #f "" "" "" "" "" "rate per hour" "")
  ("AL Unemployment"
   (container "Unemployment" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 8000) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (employeefield * *unemployment-rate*))
   ((title "State unemployment insurance, employer, at the employer's rate up to 8,000"))
   "2025" "O" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("CA Unemployment"
   (container "Unemployment" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 7000) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (employeefield * *unemployment-rate*))
   ((title "State unemployment insurance, employer, at the employer's rate up to 7,000"))
   "2025" "O" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("FL Unemployment"
   (container "Unemployment" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 7000) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (employeefield * *unemployment-rate*))
   ((title "State unemployment insurance, employer, at the employer's rate up to 7,000"))
   "2025" "O" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("NY Unemployment"
   (container "Unemployment" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 12800) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (employeefield * *unemployment-rate*))
   ((title "State unemployment insurance, employer, at the employer's rate up to 12,800"))
   "2025" "O" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("PA Unemployment"
   (container "Unemployment" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 10000) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (employeefield * *unemployment-rate*))
   ((title "State unemployment insurance, employer, at the employer's rate up to 10,000"))
   "2025" "O" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("TX Unemployment"
   (container "Unemployment" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 9000) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (employeefield * *unemployment-rate*))
   ((title "State unemployment insurance, employer, at the employer's rate up to 9,000"))
   "2025" "O" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("WA Unemployment"
   (container "Unemployment" + (employeefield + *earnings*)
   (container "Wages under the base" min (amount "" + 72800) (employeefield - *ytdearnings*) (amount "" max 0) (employeefield * *payperiodsperyear*))
   (employeefield * *unemployment-rate*))
   ((title "State unemployment insurance, employer, at the employer's rate up to 72,800"))
   "2025" "O" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("AL Birmingham"
   (container "Birmingham occupational tax" + (employeefield + *earnings*) (amount "" * 0.01))
   ((title "Birmingham occupational license tax, 1%"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("AL Gadsden"
   (container "Gadsden occupational tax" + (employeefield + *earnings*) (amount "" * 0.02))
   ((title "Gadsden occupational license tax, 2%"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("CO Denver"
   (ifexp "Denver OPT" + (container "" + (employeefield + *earnings*) (amount "" > 5999.99)) (amount "" + 69) (amount "" + 0))
   ((title "Denver occupational privilege tax, 5.75 a month from 500 of monthly wages"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("CO Aurora"
   (ifexp "Aurora OPT" + (container "" + (employeefield + *earnings*) (amount "" > 2999.99)) (amount "" + 24) (amount "" + 0))
   ((title "Aurora occupational privilege tax, 2 a month from 250 of monthly wages"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("IN Marion"
   (container "Marion County income tax" + (employeefield + *earnings*) (amount "" * 0.0202))
   ((title "Marion County local income tax, 2.02%"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("KY Louisville"
   (container "Louisville occupational tax" + (employeefield + *earnings*) (amount "" * 0.022))
   ((title "Louisville Metro occupational license tax, 2.2%"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("MI Detroit"
   (container "Detroit income tax" + (employeefield + *earnings*) (amount "" * 0.024))
   ((title "Detroit income tax, residents 2.4%"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("MO Kansas City"
   (container "Kansas City earnings tax" + (employeefield + *earnings*) (amount "" * 0.01))
   ((title "Kansas City earnings tax, 1%"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("MO St. Louis"
   (container "St. Louis earnings tax" + (employeefield + *earnings*) (amount "" * 0.01))
   ((title "St. Louis earnings tax, 1%"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("NY New York City"
   (table "New York City resident rates" + ((0 0.03078 0) (12000 0.03762 369.36) (25000 0.03819 858.42) (50000 0.03876 1813.17)) (employeefield + *earnings*))
   ((title "New York City resident income tax"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("NY Yonkers"
   (container "Yonkers resident surcharge" + (reference "New York State withholding" + "NY") (amount "" * 0.1675))
   ((title "Yonkers resident surcharge, 16.75% of the New York State withholding"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("OH Columbus"
   (container "Columbus income tax" + (employeefield + *earnings*) (amount "" * 0.025))
   ((title "Columbus income tax, 2.5%"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("OH Cleveland"
   (container "Cleveland income tax" + (employeefield + *earnings*) (amount "" * 0.025))
   ((title "Cleveland income tax, 2.5%"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "")
  ("CO Denver Employer"
   (ifexp "Denver OPT, employer" + (container "" + (employeefield + *earnings*) (amount "" > 5999.99)) (amount "" + 48) (amount "" + 0))
   ((title "Denver occupational privilege tax, employer, 4 a month"))
   "2025" "L" #f #f #f "" "1/1/2025" #f "" "" "" "")
  ("PA Philadelphia"
   (container "Philadelphia wage tax" + (employeefield + *earnings*) (ifexp "Resident rate" * (employeefield + *auxiliary*) (amount "" + 0.0375) (amount "" + 0.0344)))
   ((title "Philadelphia wage tax") (Auxiliary "1 for a resident of Philadelphia (3.75%), 0 for a nonresident (3.44%)"))
   "2025" "L" #t #f #f "" "1/1/2025" #f "" "" "" "" "" "" "Resident"))
