-- Stand-in for the account catalogue of the COI accounting system (Firebird), only the columns the program
-- reads: account number, name, and type ("D" detail, "A" accumulating). db/setup.sh loads it with isql-fb.
CREATE TABLE CUENTAS (
    NUM_CTA VARCHAR(30) NOT NULL PRIMARY KEY,
    NOMBRE  VARCHAR(100) NOT NULL,
    TIPO    VARCHAR(1) NOT NULL
);

-- The stand-in's data: a few accounts for the customer and supplier forms to pick ("D") and their parents ("A").
INSERT INTO CUENTAS (NUM_CTA, NOMBRE, TIPO) VALUES ('1105-000-000', 'Clientes', 'A');
INSERT INTO CUENTAS (NUM_CTA, NOMBRE, TIPO) VALUES ('1105-001-000', 'Clientes nacionales', 'D');
INSERT INTO CUENTAS (NUM_CTA, NOMBRE, TIPO) VALUES ('1105-002-000', 'Clientes mayoristas', 'D');
INSERT INTO CUENTAS (NUM_CTA, NOMBRE, TIPO) VALUES ('2105-000-000', 'Proveedores', 'A');
INSERT INTO CUENTAS (NUM_CTA, NOMBRE, TIPO) VALUES ('2105-001-000', 'Proveedores nacionales', 'D');
INSERT INTO CUENTAS (NUM_CTA, NOMBRE, TIPO) VALUES ('2105-002-000', 'Proveedores extranjeros', 'D');
