-- SAE stand-in: the last folio of each purchase document type (c purchase, o order, d return).
CREATE TABLE FOLIOSC (
    TIP_DOC varchar(1) PRIMARY KEY,
    ULT_DOC int NOT NULL
);
INSERT INTO FOLIOSC (TIP_DOC, ULT_DOC) VALUES ('c', 0), ('o', 0), ('d', 0);
