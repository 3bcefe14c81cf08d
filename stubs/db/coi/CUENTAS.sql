-- Stand-in for the account catalogue of the COI accounting system (Firebird), only the columns the program
-- reads: account number, name, and type ("D" detail, "A" accumulating). db/setup.sh loads it with isql-fb.
CREATE TABLE CUENTAS (
    NUM_CTA VARCHAR(30) NOT NULL PRIMARY KEY,
    NOMBRE  VARCHAR(100) NOT NULL,
    TIPO    VARCHAR(1) NOT NULL
);
