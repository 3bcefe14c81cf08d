-- The folio series of SAE's sales documents: F invoices, R delivery notes, D returns, C quotes.
INSERT INTO FOLIOSF (TIP_DOC, SERIE, ULT_DOC) VALUES ('F', 'F', 0), ('R', 'R', 0), ('D', 'D', 0), ('C', 'C', 0);
