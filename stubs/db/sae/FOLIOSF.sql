CREATE TABLE FOLIOSF (TIP_DOC varchar(1), SERIE varchar(10), ULT_DOC integer);
